// Plain stand-in for the app store's billing service, written for this project: no store, no network, not its code.
using UnityEngine;

namespace Store
{
    /// <summary>
    /// In-app purchases. No store is reached, so no payment is ever made: every purchase is answered
    /// unpaid. Only a test's own call to AnswerPaidForTests makes it answer paid.
    /// </summary>
    public static class StoreBilling
    {
        private static bool answerPaid;

        /// <summary>For tests only: whether the purchases that follow are answered paid.</summary>
        public static void AnswerPaidForTests(bool paid)
        {
            answerPaid = paid;
        }

        /// <summary>Asks the store to buy the product; true when it is paid.</summary>
        public static bool Purchase(string productId)
        {
            Debug.Log("[StoreBilling] purchase of " + productId + (answerPaid ? " paid" : " not paid"));
            return answerPaid;
        }
    }
}

/*
 * Logging test methods: each StartEnum method ignores its enum argument and logs the second one,
 * and both Updarer methods log a fixed string.
 */
using UnityEngine;

public class EnumTest : MonoBehaviour {
	public enum TESTE_ENUM
	{
		oi,
		tchau
	}
 
	public void StartEnum2(TESTE_ENUM test, string text)
	{
		Debug.Log (text);
	}


	public void StartEnum(TESTE_ENUM test, float value)
	{
		Debug.Log (value);
	}
	public void StartEnum3(TESTE_ENUM test, float value)
	{
		Debug.Log (value);
	}

	public void Updarer()
	{
		Debug.Log ("Log");
	}

	public void Updarerer()
	{
		Debug.Log ("Log");
	}

}

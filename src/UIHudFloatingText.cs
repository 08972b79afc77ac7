/*
 * Shows a short-lived HUD label that tracks a world point, drifts away from it, fades in, holds,
 * fades out and then destroys its own GameObject. PopulateFloatingText sets the text with a
 * transparent color, and StartConfigureFloatingText picks speeds by type, finds the UI camera and
 * sets start. Update does nothing until start is set. After that it re-projects the target every
 * frame, adds the accumulated drift and steps the fade state machine.
 */
using UnityEngine;
using Ui;

public class UIHudFloatingText : MonoBehaviour
{
	enum FadeState
	{
		NONE,
		FADE_IN,
		BETWEEN_FADES,
		FADE_OUT
	};

	[SerializeField][Header("References")]
	private UILabel label;

	// Tempos em segundos, podem ser redefinidos no prefab/editor, servirão como referências para calcular quanto tempo os textos flutuantes ficarão na tela.
	[SerializeField]
	private float fadeInTime = 0.1f;
	[SerializeField]
	private float betweenFadeTime = 0.85f;
	[SerializeField]
	private float fadeOutTime = 0.25f;

	[SerializeField]
	private float maxSpeedX;
	[SerializeField]
	private float maxSpeedY;

	private float maxTimeOnFadeOut;

	private float speedX;
	private float speedY;
	private float startSpeedY;
	private float brake;
	private bool start = false;

	private Vector3 targetPosition;
	private Vector3 viewportPosition;
	private Vector3 worldPosition;
	private Camera uicamera;
	private Vector3 relativePos;
	private float offset;

	private FadeState fadeState;
	private float currentFadeStateTime;
	private float alphaSmoothDampVel;
	private Color targetColor;
	private float totalTime;
	
	private void Awake()
	{
		fadeState = FadeState.NONE;
		currentFadeStateTime = 0.0f;
		alphaSmoothDampVel = 0.0f;
		totalTime = 0.0f;

		// The label stays invisible from Awake until it is populated and fades in.
		label.color = Color.clear;

		// SmoothDamp only approaches zero, so this caps the fade-out: with the default 0.25 s, the
		// object is destroyed after 0.5 s even if alpha is still above 0.01.
		maxTimeOnFadeOut = fadeOutTime*2;
	}

	private void Update()
	{
		// start is set only in StartConfigureFloatingText, so uicamera and the speeds are unset
		// before that call.
		if(start)
		{
			viewportPosition =  uicamera.WorldToViewportPoint(targetPosition);
			viewportPosition.z = 0;
			// The offset is in viewport units, so 0.1 lifts the text by a tenth of the screen
			// height above the target.
			viewportPosition.y += offset;
			worldPosition = uicamera.ViewportToWorldPoint(viewportPosition);
			// The position uses the drift so far plus this frame's step, and the same step is then
			// added to relativePos. The label therefore keeps moving relative to the target even
			// while the target moves.
			transform.position = worldPosition + relativePos + new Vector3(0,1,0) * speedY * Time.deltaTime + new Vector3 (1, 0, 0) * speedX * Time.deltaTime; 
			relativePos += new Vector3(0,1,0) * speedY * Time.deltaTime + new Vector3 (1, 0, 0) * speedX * Time.deltaTime;

			// speedY falls linearly from its start speed and goes negative once totalTime exceeds
			// startSpeedY / brake, so the text rises then sinks.
			speedY = startSpeedY - brake * totalTime;

			totalTime += Time.deltaTime;

			if (fadeState == FadeState.FADE_IN)
			{
				// Usa funções prontas no Unity para suavizar a mudança de alpha da cor do texto
				// Interpolando o alpha atual da label para 1, em x tempo (definido no editor)
				targetColor.a = Mathf.SmoothDamp(label.color.a, 1f, ref alphaSmoothDampVel, fadeInTime);
				label.color = targetColor;
				currentFadeStateTime += Time.deltaTime;
				// SmoothDamp never reaches exactly 1, so 0.95 counts as fully faded in.
				if(targetColor.a > 0.95f)
				{
					fadeState = FadeState.BETWEEN_FADES;
					currentFadeStateTime = 0.0f;
				}
			}
			else if (fadeState == FadeState.BETWEEN_FADES)
			{
				targetColor.a = Mathf.SmoothDamp(label.color.a, 1f, ref alphaSmoothDampVel, fadeInTime);
				label.color = targetColor;
				currentFadeStateTime += Time.deltaTime;
				if(currentFadeStateTime > betweenFadeTime)
				{
					fadeState = FadeState.FADE_OUT;
					currentFadeStateTime = 0.0f;
					// The damping velocity is cleared so the fade-out does not start with leftover
					// velocity from the fade-in.
					alphaSmoothDampVel = 0.0f;
				}
			}
			else if (fadeState == FadeState.FADE_OUT)
			{
				targetColor.a = Mathf.SmoothDamp(label.color.a, 0, ref alphaSmoothDampVel, fadeOutTime);
				label.color = targetColor;
				currentFadeStateTime += Time.deltaTime;
				if(targetColor.a < 0.01f || currentFadeStateTime > maxTimeOnFadeOut)
				{
					fadeState = FadeState.NONE;
					currentFadeStateTime = 0.0f;
					Destroy(gameObject);
				}
			}
			else
			{
				Debug.LogWarning("[UIHudFloatingText] Invalid state: " + fadeState, this);
			}
		}
	}

	public void PopulateFloatingText(string argText, Color argColor, HudManager.FloatingTextType argType, Vector3 initialPosition, float viewportOffsetY)
	{
		label.text = argText;
		argColor.a= 0f;
		label.color = argColor;
		StartConfigureFloatingText(argType, initialPosition, viewportOffsetY);
	}

	private void StartConfigureFloatingText(HudManager.FloatingTextType type, Vector3 initialPosition, float viewportOffsetY)
	{
		targetColor = label.color;
		targetPosition = initialPosition;
		uicamera = NGUITools.FindCameraForLayer(gameObject.layer);
		offset = viewportOffsetY;
		// Damage text scatters with a random horizontal speed and a vertical speed between half
		// and full maxSpeedY. Other types rise straight up at full maxSpeedY.
		if (type == HudManager.FloatingTextType.DamegeText)
		{
			speedX = Random.Range(-maxSpeedX, maxSpeedX);
			speedY = Random.Range(maxSpeedY/2, maxSpeedY);
		}
		else
		{
			speedY = maxSpeedY;
			speedX = 0;
		}
		// Braking at twice the start speed makes speedY reach zero at totalTime 0.5 s whatever the
		// start speed: 4 gives brake 8, and 4 − 8·0.5 = 0.
		brake = speedY * 2f;
		startSpeedY = speedY;
		start = true;
		fadeState = FadeState.FADE_IN;
	}
}

/*
 * Shows a tutorial board sprite with a title and a text label, found in Start by the global object
 * names Title and Text, and hides it for good on the first click while shown.
 */
using UnityEngine;

public class TutorialBoardController: MonoBehaviour 
{
	private UISprite sprite;
	private UILabel title;
	private UILabel text;

	public bool showing;
	public bool finish;

	// Use this for initialization
	void Start () 
	{
		sprite = this.GetComponent<UISprite>();
		title  = GameObject.Find("Title").GetComponent<UILabel>();
		text  = GameObject.Find("Text").GetComponent<UILabel>();
	}
	
	// Update is called once per frame
	void Update () 
	{
		
	}

	public void setContent(string title, string text)
	{
		this.title.text = title;
		this.text.text  = text;
	}

	public void setShow(bool show)
	{
		sprite.enabled = show;
		title.enabled  = show;
		text.enabled   = show;

		showing = show;
	}

	public bool isFinish()
	{
		return finish;
	}

	public void clicked()
	{
		// After the first accepted click finish stays true, so later clicks do nothing.
		if (showing && !isFinish()) 
		{
			setShow(false);
			finish = true;
		}
	}
}

using UnityEngine;
using UnityEngine.UI;

[RequireComponent (typeof(Text))]

public class ShowShootLevel : MonoBehaviour 
{

	GameLevelManager glm;
	Text myText;
	public string prefix= "Level ";
	public string postfix= string.Empty;
	
	// Use this for initialization
	void Start () 
	{
		glm= GameLevelManager.instance;
		myText= gameObject.GetComponent<Text>();
		
		int level= GameLevelManager.getGameLevel();

		myText.text = prefix+ level+postfix;
	}
	
	// Update is called once per frame
	void Update () 
	{
	}
}

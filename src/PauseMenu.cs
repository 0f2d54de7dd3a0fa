using UnityEngine;										//Used for MonoBehaviour and for GameObject
using UnityEngine.UI;									//Used for Text
using UnityEngine.SceneManagement;						//Used for SceneManager

public class PauseMenu : MonoBehaviour
{
	public static bool gamePaused = false;				//Keep track of if the puase menu is on or off
	public static bool gameOver = false;				//Keep track is the game has ended
	public static bool promptsOn = true;				//Keep track is the prompts were toggled
	public static bool uiOn = true;						//Keep track is the UI was toggled
	public GameObject pauseUI, promptTxt, uiTxt, continTxt, quitTxt, ACont, ZCont, MCont, LOOSE, looseQuit, WIN, winQuit, lvlUp;	//Used to access the user interface and text

	//-------------------------------------------------------------	PRESET
	void Start(){
		//SET BUTTONS TO CHOSEN LANGUAGE
		this.continTxt.GetComponent<Text>().text = Languages.getText("CONTINUE");
		if(this.promptTxt != null){ this.promptTxt.GetComponent<Text>().text = Languages.getText("DISABLE PROMPTS"); }
		if(this.uiTxt != null){ this.uiTxt.GetComponent<Text>().text = Languages.getText("DISABLE UI"); }
		this.quitTxt.GetComponent<Text>().text = Languages.getText("QUIT");

		//CONTROLS MENU
		this.ACont.GetComponent<Text>().text = Languages.getText("AFRIKANER\n[W][A][S][D] - Move\n\n[J] - Shoot\n[K] - Bomb\n[L] - Aim\n\n[SPACE] - Pick up minion\n[U] - Drop minion\n\n[I] - Pick up/Drop Wives");
		this.ZCont.GetComponent<Text>().text = Languages.getText("ZULU\n[ARROWS] - Move\n\n[Num 4] - Hit\n[Num 5] - Jump\n[Num 6] - Shield (Hold)\n\n[Num 0] - Pick up minion\n[Num 7] - Drop minion\n\n[Num 8] - Pick up/Drop Wives");
		this.MCont.GetComponent<Text>().text = Languages.getText("Hold [I] & [Num 8] - Go to Wives\n\n[Esc] - Menu");

		//WIN/LOOSE SCREEN
		this.LOOSE.GetComponent<Text>().text = Languages.getText("YOU LOST");
		this.looseQuit.GetComponent<Text>().text = Languages.getText("QUIT");
		if(this.WIN != null){ this.WIN.GetComponent<Text>().text = Languages.getText("YOU WON!!!"); }
		if(this.winQuit != null){ this.winQuit.GetComponent<Text>().text = Languages.getText("QUIT"); }

		//LEVEL UP
		if(this.lvlUp != null){ this.lvlUp.GetComponent<Text>().text = Languages.getText("LEVEL UP!"); }

		// Static toggles keep values across scene loads, so each scene start resets them to on.
		promptsOn = uiOn = true;
	}

	//-------------------------------------------------------------	UPDATE
	void Update(){
		// Escape is ignored after the game ends so the win or lose screen cannot be paused over.
		if(Input.GetKeyDown(KeyCode.Escape) && !gameOver){
			if(gamePaused){
				Resume();
			}
			else{
				Pause();
			}
		}
	}

	//-------------------------------------------------------------	FUNCTIONS
	public void Resume(){								//Resume the game
		gamePaused = false;								//Set it to false, it's not paused
		pauseUI.SetActive(false);						//Turn off the panel
		Time.timeScale = 1f;							//Restore the game speed
		AudioListener.volume = 1f;						//Unmute the sounds
		// Both player objects must exist under these exact names or Find returns null and this
		// throws.
		GameObject.Find("A").GetComponent<PlayerInput>().enabled = true;		//Unfreeze player
		GameObject.Find("Z").GetComponent<PlayerInput>().enabled = true;		//Unfreeze player
	}
	void Pause(){										//Pause the game
		gamePaused = true;								//Set it to true, it's paused
		pauseUI.SetActive(true);						//Turn on the panel
		// With timeScale at 0, anything scaled by Time.deltaTime stops, but Update and key input
		// still run, which is why Escape can resume.
		Time.timeScale = 0f;							//Stops the game because timescale is 0, time is "stopped"
		AudioListener.volume = 0f;						//Mute the sounds
		GameObject.Find("A").GetComponent<PlayerInput>().enabled = false;		//Freeze player
		GameObject.Find("Z").GetComponent<PlayerInput>().enabled = false;		//Freeze player
	}
	public void QuitGame(){								//Quit the game
		Time.timeScale = 1f;							//Restore the game speed
		AudioListener.volume = 1f;						//Unmute the sounds
		// The static flag would otherwise carry the ended state into the next scene.
		gameOver = false;								//Game not over anymore after quitting the game
		gamePaused = false;								//Nor paused, so the next game's first Escape pauses
		SceneManager.LoadScene(0);						//Load first scene, which is the menu
	}
	public void TogglePrompts(){						//Prompts will toggle on and off
		if(promptsOn){
			promptsOn = false;
			this.promptTxt.GetComponent<Text>().text = Languages.getText("ENABLE PROMPTS");
		}
		else if(!promptsOn){
			promptsOn = true;
			this.promptTxt.GetComponent<Text>().text = Languages.getText("DISABLE PROMPTS");
		}
	}
	public void ToggleUI(){								//UI will toggle on and off
		if(uiOn){
			uiOn = false;
			this.uiTxt.GetComponent<Text>().text = Languages.getText("ENABLE UI");
		}
		else if(!uiOn){
			uiOn = true;
			this.uiTxt.GetComponent<Text>().text = Languages.getText("DISABLE UI");
		}
	}
}

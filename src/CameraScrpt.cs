/*
 * Drives a run from the main camera. It moves the camera forward each frame while _goTime is set,
 * shows distance as score, and tracks two cash figures: saved cash and this run's earnings,
 * cashUp. Start restores the mute state, picks one of three music prefabs, spawns the saved ship
 * and character, and loads the high score and cash. On a crash CharacterControll calls SaveScore,
 * which writes prefs, stops generation and, one second later, shows the finish panel and freezes
 * time. Respawn then spends cash at a doubling price and resumes play.
 */
using UnityEngine;
using UnityEngine.UI;



public class CameraScrpt : MonoBehaviour {

	private int hScore;
	private int cash;
	/// <summary>
	/// Run earnings are kept apart from cash until SaveScore1 merges them; every display shows
	/// cash+cashUp.
	/// </summary>
	private int cashUp=0;
	public Text txtScore;
	public Text txtRecord;
	public Text txtCash;
	public Text txtScorePause;
	public Text txtRecordPause;
	public Text txtCashPause;
	public Text txtRespawn;
	public Image imgPanel;
    public Image btnMenu;
	public Image panelPause;
	public Image imgFieldFinish;
	public Text finishInfo;
	public Button _sound;
	public Sprite soundOn;
	public Sprite soundOff;

	/// <summary>
	/// Both flags are static. SaveScore clears _gameplay at once, but _goTime stays true until
	/// GameOverList, so scrolling continues for one second after a crash.
	/// </summary>
	public static bool _gameplay=false;
	public static bool _goTime=false;
	public Transform my;

	public float speed;
	public GameObject _info;
	public Text levelUp;
	public Text bonusInfo;
	public GameObject mus1;
	public GameObject mus2;
	public GameObject mus3;
	public GameObject[] ships;
	public GameObject[] perses;

	public AudioClip beep;
	public AudioClip err;
	public AudioClip res;

	public GameObject ads;

	void Start () {
		// SoundDelta stores 1 when muting, so a nonzero value means the game starts muted.
		if (PlayerPrefs.GetInt ("SoundOn") != 0) 
		{
			AudioListener.pause = true;
			_sound.GetComponent<Image> ().sprite = soundOff;
		}
		// Range(0,3) yields 0, 1 or 2. The chosen track is parented to the camera so it travels
		// with it.
		switch (Random.Range(0,3))
		{
		case 0:
			GameObject musical1=Instantiate(mus1,transform.position,transform.rotation)as GameObject;
			musical1.transform.parent=this.transform;
			break;
		case 1:
			GameObject musical2=Instantiate(mus2,transform.position,transform.rotation)as GameObject;
			musical2.transform.parent=this.transform;
			break;
		case 2:
			GameObject musical3=Instantiate(mus3,transform.position,transform.rotation)as GameObject;
			musical3.transform.parent=this.transform;
			break;
		}
		// Ship and character prefabs are indexed by saved prefs. Only this first ship gets its
		// child-1 edge collider enabled at once; a respawned ship waits for CharacterControll's
		// two-second NoD.
		GameObject go=Instantiate(ships[PlayerPrefs.GetInt("Shipnum")],new Vector3(-2.3f,2.5f),transform.rotation)as GameObject;
		go.transform.GetChild(1).GetComponent<EdgeCollider2D> ().enabled = true;
		GameObject pers=Instantiate(perses[PlayerPrefs.GetInt("Charnum")],new Vector3(-2.3f,2.5f),transform.rotation)as GameObject;
		pers.transform.parent = go.transform;
		// Restart reloads the scene while GameOverList has left timeScale at 0, so Start must
		// reset it.
		Time.timeScale = 1;
		_gameplay = true;
		_goTime = true;
		hScore = PlayerPrefs.GetInt ("hScore");
		txtRecord.text = "" + hScore;
		cash = PlayerPrefs.GetInt ("Cashs");
		txtCash.text = "" + cash;
	}
	void Update(){
		if (_goTime) {
			my.Translate (new Vector3 (speed, 0));
			ScoresPlus ();
		}
	}
	public void RespawnReact()
    {
		txtRespawn.color = new Vector4 (0xce/255f,0xb6/255f,0x7a/255f,1);
    }
	/// <summary>
	/// The respawn price doubles after each use: 10, 20, 40 and so on.
	/// </summary>
	int respawn = 10;
	public void Respawn()
    {
		txtRespawn.color = new Vector4 (0x38/255f,0x38/255f,0x38/255f,255);
		// Affordability counts cashUp, but only cash is charged. With cash 3, cashUp 8 and price
		// 10, the check passes (11), cash becomes -7 and the display shows 1.
		if ((cash + cashUp) >= respawn)
		{
			
			GetComponent<AudioSource> ().PlayOneShot (res);
			_info.SetActive (true);
			levelUp.enabled=false;
			bonusInfo.enabled=false;
			cash -= respawn;
			PlayerPrefs.SetInt ("Spent", PlayerPrefs.GetInt ("Spent") + respawn);
			respawn *= 2;
			txtCash.text = "" + (cash+cashUp);
			// The new ship appears 2.3 units behind the camera's current x, at the same height as
			// at start.
			GameObject go=Instantiate(ships[PlayerPrefs.GetInt("Shipnum")],new Vector3(transform.position.x-2.3f,2.5f),transform.rotation)as GameObject;
			// migalka makes the new ship blink for about two seconds.
			go.GetComponent<migalka> ().enabled = true;
			GameObject pers=Instantiate(perses[PlayerPrefs.GetInt("Charnum")],new Vector3(transform.position.x-2.3f,2.5f),transform.rotation)as GameObject;
			pers.transform.parent = go.transform;
			level._mig = true;
			Time.timeScale = 1;
            btnMenu.gameObject.SetActive(true);
            imgPanel.gameObject.SetActive(true);
			imgFieldFinish.gameObject.SetActive (false);
			_gameplay = true;
			_goTime = true;
			// Restarts the generation that SaveScore cancelled.
			GetComponent<Generation> ().ContinueGeneration ();
		} else {
			GetComponent<AudioSource> ().PlayOneShot (err);
		}
    }
	public void ScoresPlus()
    {
		// Score is the camera's x position truncated to an int. hScore rises with it, but it is
		// only persisted by SaveScore1.
		txtScore.text = "" + ((int)my.position.x);
		if ((int)my.position.x > hScore) {
            hScore = (int)my.position.x;
			txtRecord.text = "new record";
        }
    }
	public void Dificulity(int dif){
		// Bonus passes 10, which adds 100.
		cashUp += dif*10;
		txtCash.text = "" + (cash+cashUp);
	}
	public void CashPlus()
    {
		cashUp++;
		txtCash.text = "" + (cash+cashUp);
    }
	public void SaveScore()
    {
		_gameplay = false;
        btnMenu.gameObject.SetActive(false);
        imgPanel.gameObject.SetActive(false);
		PlayerPrefs.SetInt ("Crashes",PlayerPrefs.GetInt ("Crashes")+1);
		// This compares against the stored record before SaveScore1 overwrites it. With a saved
		// 500, reaching x 420 shows 80, while reaching 530 gives y = -30 and shows "new record".
		int y = PlayerPrefs.GetInt ("hScore") - (int)transform.position.x;
		string str = "";
		if (y >= 0) {
			str = "" + y;
		} else {
			str = "new record";
		}
		// Four lines: distance, gap to record, this run's earnings, total cash.
		finishInfo.text="" + (int)transform.position.x+"\n"+str+"\n"+cashUp+"\n"+(cash+cashUp);
		SaveScore1 ();
		GetComponent<Generation> ().CancelGeneration ();
		// Invoke runs on scaled time, which is still 1 here. The finish panel therefore appears
		// after one second of continued scrolling.
		Invoke ("GameOverList", 1);
    }

	void SaveScore1(){
		PlayerPrefs.SetInt ("hScore", hScore);
		PlayerPrefs.SetInt ("Cashs", cash+cashUp);
	}
	void GameOverList()
    {
		_goTime = false;
		ads.GetComponent<InterstitAd> ().ShowInter ();
		imgFieldFinish.gameObject.SetActive (true);
		txtRespawn.text = "RESPAWN FOR " +respawn+ "?";
		Time.timeScale = 0;
    }
	public void Pause()
    {
		GetComponent<AudioSource> ().PlayOneShot (beep);
		txtScorePause.text = "" + ((int)transform.position.x);
		txtRecordPause.text = txtRecord.text;
		txtCashPause.text = "" + (cash+cashUp);
        btnMenu.gameObject.SetActive(false);
        imgPanel.gameObject.SetActive(false);
        panelPause.gameObject.SetActive(true);
		Time.timeScale = 0;
		_gameplay = false;
		_goTime = false;
    }
	public void Resume()
    {
		GetComponent<AudioSource> ().PlayOneShot (beep);
        btnMenu.gameObject.SetActive(true);
        imgPanel.gameObject.SetActive(true);
		// This reactivates the info panel with its levelUp and bonusInfo texts hidden, as Respawn
		// does.
		_info.SetActive (true);
		levelUp.enabled=false;
		bonusInfo.enabled=false;
        panelPause.gameObject.SetActive(false);
        Time.timeScale = 1;
		_gameplay = true;
		_goTime = true;
    }
	public void Menu()
    {
		GetComponent<AudioSource> ().PlayOneShot (beep);
        SaveScore1();
        // Menu can be reached while paused at timeScale 0, so time is restored before the scene
        // loads.
        Time.timeScale = 1;
        Application.LoadLevel("Menu");
    }
	public void SoundDelta()
    {
		GetComponent<AudioSource> ().PlayOneShot (beep);
		// Toggles the global listener pause and stores the inverse flag: 1 means muted.
		if (AudioListener.pause == false) 
		{
			AudioListener.pause = true;
			_sound.GetComponent<Image> ().sprite = soundOff;
			PlayerPrefs.SetInt ("SoundOn", 1);
		} 
		else 
		{
			AudioListener.pause = false;
			_sound.GetComponent<Image> ().sprite = soundOn;
			PlayerPrefs.SetInt ("SoundOn", 0);
		}
    }
	public void Restart()
    {
		GetComponent<AudioSource> ().PlayOneShot (beep);
		Application.LoadLevel ("Asteroid");
    }
}

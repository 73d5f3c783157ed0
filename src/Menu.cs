/*
 * Drives the main menu: it shows saved stats, restores the sound setting, switches between the
 * Play, Shop and About tabs, and quits. Each button handler plays the beep before acting.
 */
using UnityEngine;
using UnityEngine.UI;

public class Menu : MonoBehaviour {



public Text _stats;

public Button _exit;
public Button _sound;
public Sprite soundOn;
public Sprite soundOff;

public Text _btnPlayText;
public Text _btnShopText;
public Text _btnAboutText;

public Image _btnPlay;
public Image _btnShop;
public Image _btnAbout;

public Text _mode1;
public Text _mode2;
public Text _mode3;

public AudioClip _beep;

public GameObject ads;

	void Start () {
		
	// Two leading blank lines, then high score, crashes, cash and spent, one per line.
	_stats.text="\n\n"+PlayerPrefs.GetInt("hScore")+"\n"+PlayerPrefs.GetInt("Crashes")+"\n"+PlayerPrefs.GetInt("Cashs")+"\n"+PlayerPrefs.GetInt("Spent");

	// A nonzero SoundOn pref means sound was switched off, so audio starts paused.
	if (PlayerPrefs.GetInt("SoundOn")!=0)
	{
		AudioListener.pause=true;
		_sound.GetComponent<Image>().sprite=soundOff;
		
	}
	
	
	}
	
	
public void PlayGame()
{
	GetComponent<AudioSource>().PlayOneShot(_beep);
	// The chosen tab shows its highlight image and dark text, the other two tabs get the light
	// colour, and the three mode panels follow the same choice.
	_btnPlay.gameObject.SetActive(true);
	_btnPlayText.color=new Vector4(0.2196f,0.2196f,0.2196f,255);
	_btnShop.gameObject.SetActive(false);
	_btnShopText.color=new Vector4(0.8078f,0.7137f,0.4784f,1);
	_btnAbout.gameObject.SetActive(false);
	_btnAboutText.color=new Vector4(0.8078f,0.7137f,0.4784f,1);
	
	_mode1.gameObject.SetActive(true);
	_mode2.gameObject.SetActive(false);
	_mode3.gameObject.SetActive(false);
	
	// After the tab update, loads the Asteroid scene.
	Application.LoadLevel("Asteroid");
}

public void Shop ()
{
	GetComponent<AudioSource>().PlayOneShot(_beep);
	_btnPlay.gameObject.SetActive(false);
	_btnPlayText.color=new Vector4(0.8078f,0.7137f,0.4784f,1);
	_btnShop.gameObject.SetActive(true);
	_btnShopText.color=new Vector4(0.2196f,0.2196f,0.2196f,255);
	_btnAbout.gameObject.SetActive(false);
	_btnAboutText.color=new Vector4(0.8078f,0.7137f,0.4784f,1);
	
	_mode1.gameObject.SetActive(false);
	_mode2.gameObject.SetActive(true);
	_mode3.gameObject.SetActive(false);
	
}


public void About ()
{
	GetComponent<AudioSource>().PlayOneShot(_beep);
	_btnPlay.gameObject.SetActive(false);
	_btnPlayText.color=new Vector4(0.8078f,0.7137f,0.4784f,1);
	_btnShop.gameObject.SetActive(false);
	_btnShopText.color=new Vector4(0.8078f,0.7137f,0.4784f,1);
	_btnAbout.gameObject.SetActive(true);
	_btnAboutText.color=new Vector4(0.2196f,0.2196f,0.2196f,255);
	
	_mode1.gameObject.SetActive(false);
	_mode2.gameObject.SetActive(false);
	_mode3.gameObject.SetActive(true);
	
}	

	public void SoundDelta()
	{
		GetComponent<AudioSource>().PlayOneShot(_beep);
		// Flips the global audio pause and stores 1 when muted and 0 when playing, matching the
		// check in Start.
		if (AudioListener.pause ==false)
		{
			AudioListener.pause=true;
			_sound.GetComponent<Image>().sprite=soundOff;
			PlayerPrefs.SetInt("SoundOn",1);
			
		} else {
			
			AudioListener.pause=false;
			_sound.GetComponent<Image>().sprite=soundOn;
			PlayerPrefs.SetInt("SoundOn",0);
		}
		
	}

public void ExitGame ()
{
	GetComponent<AudioSource>().PlayOneShot(_beep);
	Application.Quit();	
	
}
	
	
}

/*
 * Runs the shop screen, where the player browses ships and characters, buys them with saved cash
 * and picks the active one. Ownership lives in the PlayerPrefs keys priceSh{n} and priceCh{n}: 0
 * means not owned, 1 owned, 2 currently chosen, and Shipnum and Charnum hold the chosen numbers.
 * The arrow handlers move the preview index, and the TextForButton methods set the action button
 * from that key. The Choose methods charge cash, move the 2 to the new item and drop the old one
 * to 1. A failed purchase flashes the cash label through Miganie.
 */
using UnityEngine;
using UnityEngine.UI;

public class shop : MonoBehaviour {



public AudioClip _beep;
public AudioClip _nomoney;
public AudioClip _succes;

public Image img1;
public Image img2;
public Image img3;

public Text txtShip;
public Text txtChar;
public Text txtCash;

public Sprite[] ships;
public Sprite[] chars;

public int[] priceShips;
public int[] priceChars;

public Button btnShip;
public Button btnChar;

string boofText=string.Empty;
/// <summary>
/// Ship sprites come in pairs, so visualableShip is a sprite index that stays even and the ship
/// number is half of it; visualableChar is the character number itself.
/// </summary>
int visualableShip, visualableChar;
/// <summary>
/// Numbers of the currently chosen character and ship.
/// </summary>
int boofChar, boofShip;
/// <summary>
/// Cash spent during this visit, shown after the slash.
/// </summary>
int spentCash;
/// <summary>
/// Steps of the running cash flash; zero means no flash is running.
/// </summary>
public int countMig;

	void Start () {
		
	// On early runs, marks ship 0 and character 0 as chosen, then sets pusk to 5 so this runs only
	// once.
	if (PlayerPrefs.GetInt("pusk")<5)
	{
		FirstPusk();
	}

	txtCash.text="cash: "+PlayerPrefs.GetInt("Cashs")+"  /  "+spentCash;
		
		
		
	// Ship 2 shows sprites 4 and 5.
	visualableShip=PlayerPrefs.GetInt("Shipnum")*2;
	visualableChar=PlayerPrefs.GetInt("Charnum");
		
	boofChar=visualableChar;
	boofShip=visualableShip/2;
		
	img1.GetComponent<Image>().sprite=ships[visualableShip];
	img2.GetComponent<Image>().sprite=chars[visualableChar];
	img3.GetComponent<Image>().sprite=ships[visualableShip+1];
		
	// Colours are set before the texts change, because the colour helpers skip a text that already
	// reads already chosen.
	TextColorCh();
	TextColorSh();
	
	txtChar.text="already\nchosen";
	txtShip.text="already\nchosen";
	
		
		
	}
	
void FirstPusk()
{

	PlayerPrefs.SetInt("priceSh0",2);
	PlayerPrefs.SetInt("priceCh0",2);
	PlayerPrefs.SetInt("pusk",5);

}	
	
	
	

public void ChooseShip()
{
	// Goes ahead when cash covers the price or the ship is already owned; choosing the current
	// ship does nothing.
	if ((PlayerPrefs.GetInt("Cashs")>=priceShips[visualableShip/2])||( PlayerPrefs.GetInt("priceSh"+visualableShip/2)==1 )) {
	if (boofShip!=visualableShip/2){
		
	// Only a ship that is not owned is charged; an owned one just beeps.
	if (PlayerPrefs.GetInt("priceSh"+(visualableShip/2))!=1)
	{
		GetComponent<AudioSource>().PlayOneShot( _succes); 
		PlayerPrefs.SetInt("Cashs", PlayerPrefs.GetInt("Cashs")-priceShips[visualableShip/2]); 
		spentCash+=priceShips[visualableShip/2];
		PlayerPrefs.SetInt("Spent",(PlayerPrefs.GetInt("Spent"))+priceShips[visualableShip/2]);
	} else {
		GetComponent<AudioSource>().PlayOneShot(_beep); 
	}

	boofText=txtCash.text="cash: "+PlayerPrefs.GetInt("Cashs")+"  /  "+spentCash;
									
	// The new ship becomes 2 before the old one is set to 1, and boofShip is updated afterwards so
	// the old number is still available here.
	PlayerPrefs.SetInt("priceSh"+(visualableShip/2),2);				
	PlayerPrefs.SetInt("Shipnum",visualableShip/2);							
		
	PlayerPrefs.SetInt("priceSh"+boofShip,1);
	boofShip=visualableShip/2;
		
	TextForButtonShips();
	}
	
	} else
		{
		// Starts a flash only if none is running, so boofText keeps the real cash text rather than
		// a blanked one.
		if (countMig==0)	{
								boofText=txtCash.text;
								Miganie();
						 }
		
		GetComponent<AudioSource>().PlayOneShot(_nomoney);
		}
}

public void ChooseChar ()
{

	// Same flow as ChooseShip, using character keys and no sprite pairing.
	if ((PlayerPrefs.GetInt("Cashs")>=priceChars[visualableChar])||( PlayerPrefs.GetInt("priceCh"+visualableChar)==1 )) {
		if (boofChar!=visualableChar){
			
	if (PlayerPrefs.GetInt("priceCh"+(visualableChar))!=1)
	{
		GetComponent<AudioSource>().PlayOneShot( _succes); 
		PlayerPrefs.SetInt("Cashs", PlayerPrefs.GetInt("Cashs")-priceChars[visualableChar]); 
		spentCash+=priceChars[visualableChar];
		PlayerPrefs.SetInt("Spent",(PlayerPrefs.GetInt("Spent"))+priceChars[visualableChar]);
	} else 
		{
		GetComponent<AudioSource>().PlayOneShot(_beep); 
		}
						
		boofText=txtCash.text="cash: "+PlayerPrefs.GetInt("Cashs")+"  /  "+spentCash;
								
		PlayerPrefs.SetInt("priceCh"+visualableChar,2);
		PlayerPrefs.SetInt("Charnum",visualableChar);
		
		PlayerPrefs.SetInt("priceCh"+boofChar,1);
		boofChar=visualableChar;
		
		TextForButtonChars();
		}
		
		} else
			{
				if (countMig==0)	{
										boofText=txtCash.text;
										Miganie();
								}
				
				GetComponent<AudioSource>().PlayOneShot(_nomoney);
			}	
}


public void ShipUp ()
{
	GetComponent<AudioSource>().PlayOneShot(_beep);
	
	// Steps two sprites at a time and wraps; with six sprites it goes 0, 2, 4, 0. This needs
	// ships.Length to be even.
	if (visualableShip<(ships.Length - 2))
	   {
		visualableShip+=2;
		
		} else
		 visualableShip=0;
		 
	img1.GetComponent<Image>().sprite=ships[visualableShip];
	img3.GetComponent<Image>().sprite=ships[visualableShip+1];
	
	TextForButtonShips();
	
}


public void ShipDown ()
{
	GetComponent<AudioSource>().PlayOneShot(_beep);
	
	// Below index 2, wraps to the last pair.
	if (visualableShip>1)
	  {
		visualableShip-=2;
		
	  } else
	   visualableShip=(ships.Length - 2);
	   
	img1.GetComponent<Image>().sprite=ships[visualableShip];
	img3.GetComponent<Image>().sprite=ships[visualableShip+1];
	
	TextForButtonShips();
	
}


public void CharUp ()
{
	GetComponent<AudioSource>().PlayOneShot(_beep);
	
	// Past the last character, wraps to 0.
	if (visualableChar>=(chars.Length - 1))
	{
	   visualableChar=0;
	}else
	 visualableChar++;
	
	
	img2.GetComponent<Image>().sprite=chars[visualableChar];
	
	TextForButtonChars();
	
	
}


public void CharDown ()
{
	GetComponent<AudioSource>().PlayOneShot(_beep);
	
	if (visualableChar>0)
	{
	visualableChar--;
	
	}else
	 visualableChar=(chars.Length - 1);
	
	img2.GetComponent<Image>().sprite=chars[visualableChar];
	
	TextForButtonChars();

}

void TextForButtonShips ()
{
	// Maps the key state to the button: 0 shows the price, 1 offers choose, and any other value
	// disables the button.
	if (PlayerPrefs.GetInt("priceSh"+visualableShip/2)==0)
		  {
			txtShip.text="buy"+"\n"+"for "+priceShips[visualableShip/2];
			btnShip.interactable=true;
			TextColorShb();
		  } else if (PlayerPrefs.GetInt("priceSh"+visualableShip/2)==1)
		                {
			             txtShip.text="choose";
			             btnShip.interactable=true;
			             TextColorShb();
		                }
		                   else { 
			 				   // Colour is applied before the text changes, because the helper
			 				   // ignores a text that already reads already chosen.
			 				   TextColorSh();
			                   txtShip.text="already"+"\n"+"chosen";
			                   btnShip.interactable=false;
							}

}

void TextForButtonChars ()
{
	if (PlayerPrefs.GetInt("priceCh"+visualableChar)==0)
			{
					txtChar.text="buy"+"\n"+"for "+priceChars[visualableChar];
					btnChar.interactable=true;
					TextColorChb();
					
			} else if (PlayerPrefs.GetInt("priceCh"+visualableChar)==1)
						{
							txtChar.text="choose";
							btnChar.interactable=true;
							TextColorChb();
						}
						else {
							TextColorCh();
							txtChar.text="already"+"\n"+"chosen";
							btnChar.interactable=false;
							 }

}



/// <summary>
/// Applies the light colour, skipped while the button reads already chosen.
/// </summary>
public void TextColorSh()
{
	if (txtShip.text!="already"+"\n"+"chosen")
	{
	txtShip.color=new Color(0.8078f,0.7137f,0.4784f,1);
	}
}

public void TextColorShb()
{
	if (txtShip.text!="already"+"\n"+"chosen")
	{
	txtShip.color=new Color(0.2196f,0.2196f,0.2196f,255);
	}
}

public void TextColorCh()
{
	if (txtChar.text!="already"+"\n"+"chosen")
	{
	txtChar.color=new Color(0.8078f,0.7137f,0.4784f,1);
    }
}
public void TextColorChb()
{
	if (txtChar.text!="already"+"\n"+"chosen")
	{
	txtChar.color=new Color(0.2196f,0.2196f,0.2196f,255);
	}
}

/// <summary>
/// Calls alternate blanked text (0.1 s) and restored text (0.2 s). The count runs 1 to 6, giving
/// three blinks, ending on the restored text and setting countMig back to 0.
/// </summary>
void Miganie()
{
	countMig++;
	
	
	if (txtCash.text==boofText)
	{
		txtCash.text=string.Empty;
		Invoke("Miganie",0.1f);
	} else {
		txtCash.text=boofText;
		if (countMig<=4)
		{
		Invoke("Miganie",0.2f);
		} else countMig=0;
	
	}
	
}

	
}

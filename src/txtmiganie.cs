/*
 * Blinks a label while its text equals react, staying opaque for twice the base interval and
 * transparent for one interval. Otherwise it rechecks after the current interval.
 */
using UnityEngine;
using UnityEngine.UI;

public class txtmiganie : MonoBehaviour {

public Text mytxt;
public string react=string.Empty;
Vector4 defColor;
bool perecras;

public float chast;

	void Start () {
		
	defColor= mytxt.color;
	Zvet();
		
		
		
	}
	
void Zvet()
{
	
	if (mytxt.text==react)
	{
		if (perecras) {
		mytxt.color=new Vector4(defColor.x,defColor.y,defColor.z,0);
		chast/=2;
		}
		else
		  {
		 mytxt.color=new Vector4(defColor.x,defColor.y,defColor.z,1);
		 chast*=2;
		  }
		
		perecras=!perecras;
	}
	
	Invoke("Zvet",chast);
	
}
	
}

/*
 * Spawns the level ahead of the camera on a timer that reschedules itself. Each GenLevel call
 * places a pooled planet of the current type, may add a companion and an asteroid, then picks the
 * next type and schedules itself after a delay based on planet size. The fifteen pooled planets
 * come from planet[0..14]; planet[0], [15], [16] and [17] are also instantiated fresh as
 * companions, asteroids and comets. Update raises difficulty every 100 units the camera travels,
 * and each raise shortens the gaps between spawns.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

class Generation : MonoBehaviour {

private GameObject[] thePrefs = new GameObject[15];
public GameObject[] planet;
int indexPref;

public int friendRedk=3;
public float maxXFriend=1.5f;

public int asteroidRedk=5;

public float minPlotn=0.5f, maxPlotn=1f;
float posZ=0.5f;
/// <summary>
/// Each type cycles through its own slice of the pool: little 0–4, middle 5–9 and large 10–14, and
/// types 2 and 3 share the large slice.
/// </summary>
int lastLittle,lastMiddle=5, lastLarge=10;
int typePlanet, lastType=3;
Vector3 coord;
Transform _cameraPos;
int _dificulity=1, nextLevel=100;
public Text level;

	void Awake () {
		for (int i=0; i<thePrefs.Length;i++)
		{
			thePrefs[i]=Instantiate(planet[i],new Vector3 (40,-40,0),this.transform.rotation) as GameObject;
			
		}
		
	}
	
	
	void Start () {
		
	_cameraPos=Camera.main.transform;	
	StartCoroutine("Komet");
	Invoke("GenLevel",0.5f);
		
	}
	
	void Update () 
	{

		if (_cameraPos.position.x>nextLevel)
		{
			nextLevel+=100;
			Dificulity();
		}
		
	}
	
	
	


public void GenLevel()
{
	switch (typePlanet)
	{
		case 0:
			indexPref=lastLittle;
					if (lastLittle<4)
					{
						lastLittle++;
					} else lastLittle=0;
			coord.y=Random.Range(-4f,4);		
			break;
		case 1:
			indexPref=lastMiddle;
					if (lastMiddle<9)
					{
						lastMiddle++;
					} else lastMiddle=5;
			coord.y=Random.Range(-4.5f,4.5f);
			break;
		case 2:
			indexPref=lastLarge;
					if (lastLarge<14) {
					lastLarge++;
					} else lastLarge=10;
					coord.y=Random.Range(1.6f,4.5f);
			break;
		case 3:
			indexPref=lastLarge;
					if (lastLarge<14) {
					lastLarge++;
					} else lastLarge=10;
					coord.y=Random.Range(-1.3f,-4.5f);
			break;
			
	}
	//Создаем планет-путешественников
	if (Random.Range(0,friendRedk)==0) {
		CreateFriend(typePlanet,coord,true);
	} else CreateFriend(typePlanet,coord,false);
	
	//Случаная генерация астероидов
	if (Random.Range(0,asteroidRedk)==0)
	{
	Instantiate(planet[16],new Vector3(this.transform.position.x+14,coord.y+Random.Range(-3f,3f),0.3f),this.transform.rotation);	
	}
	
	//Основной код
	thePrefs[indexPref].transform.position=new Vector3 (this.transform.position.x+12,coord.y,posZ);
	thePrefs[indexPref].SetActive(true);
	
	lastType=typePlanet;
	typePlanet=Random.Range(0,4);
	
	float tfc=TimeForCreate(typePlanet);
	// The delay adds the new type's time plus a density margin to the old type's time; e.g. after
	// type 0 (0.4) with next type 2 (0.55) and margins 0.5–1, the delay is 1.45–1.95 seconds.
	coord.x=Random.Range(tfc+minPlotn,tfc+maxPlotn)+TimeForCreate(lastType);
	
	Invoke("GenLevel",coord.x);
	
}


public void CancelGeneration ()
{
	CancelInvoke("GenLevel");
}

public void ContinueGeneration ()
{
	// Reuses the last computed delay; if a GenLevel invoke is still pending, both will run.
	Invoke("GenLevel", coord.x);	
}

void Dificulity()
{ 
	// Each step narrows the margins by 0.1 and 0.049; once the max margin is no longer above 0.09,
	// both are pinned to zero.
	if (maxPlotn>0.09f)
	{
		
		maxPlotn-=0.1f;
		minPlotn-=0.049f;
		
		//Уменьшение кол-ва астероидов
		if ((asteroidRedk>1)&&(_dificulity%2==0))		{
			asteroidRedk--;		
		}
		
		_dificulity++;
		// After the first level-up _dificulity is 2 and the label reads cash +10.
		level.text="Level UP!\ncash +"+(_dificulity-1)*10;
		level.GetComponent<level>().Dificulity();
		
		Camera.main.GetComponent<CameraScrpt>().Dificulity(_dificulity-1);
		
	} else
		{
			maxPlotn=0;
			minPlotn=0;
	    }

}


//Время для создания планет с учетом размера
float TimeForCreate(int type)
{
	if (type==0) return 0.4f;
	else if (type==1) return 0.45f;
	else return 0.55f;
	
}


void CreateFriend (int typeplanet, Vector3 coord, bool sput)
{
	
	// Puts the companion on the opposite side of the main planet's height, with wider horizontal
	// scatter for larger types.
	switch (typePlanet)
	{
		case 0:
			coord.x=this.transform.position.x+12+(Random.Range(-maxXFriend,maxXFriend));
			
			if (coord.y<0)
			{
				coord.y=Random.Range(1.7f,4.5f);
			} else
			  {
				coord.y=Random.Range(-4.5f,-1.7f);  
				  
			  }
			
			break;
		case 1:
			coord.x=this.transform.position.x+12+(Random.Range(-(maxXFriend+0.2f),(maxXFriend+0.2f)));
			
			if (coord.y<0)
			{
				coord.y=Random.Range(2.5f,4.5f);
			} else
			  {
				coord.y=Random.Range(-4.5f,-2.5f);  
				  
			  }
			
			break;
		case 2:
			coord.x=this.transform.position.x+12+(Random.Range(-(maxXFriend+1),(maxXFriend+1)));
			
			if (coord.y>3.8f)
			{
				coord.y=Random.Range(-4.5f,-2.5f);
			} else
			  {
				coord.y=Random.Range(-4.5f,-4);  
				  
			  }
			
			break;
		case 3:
			coord.x=this.transform.position.x+12+(Random.Range(-(maxXFriend+1),(maxXFriend+1)));
			
			if (coord.y<-3.8f)
			{
				coord.y=Random.Range(2.5f,4.5f);
			} else
			  {
				coord.y=Random.Range(4.0f,4.5f);  
				  
			  }
			
			break;	
	}
	
	// A 1-in-friendRedk roll spawns a planet[0] copy that is destroyed after ten seconds;
	// otherwise it spawns a planet[15] copy.
	if (sput)
	{
		GameObject sputnik=Instantiate(planet[0],new Vector3(coord.x,coord.y,posZ),this.transform.rotation)as GameObject;
		sputnik.gameObject.SetActive(true);
		Destroy(sputnik,10);
	}else
	    Instantiate(planet[15],new Vector3(coord.x,coord.y,posZ),this.transform.rotation);
}

IEnumerator Komet ()
{
	while (this.gameObject)
	{
		// Integer Random.Range(5,10) yields 5–9, so comets come 10–14 seconds apart.
		yield return new WaitForSeconds(Random.Range(5,10));
		Instantiate(planet[17],new Vector3(this.transform.position.x+14,Random.Range (-4.5f,4.5f),-2f),this.transform.rotation);
		
		yield return new WaitForSeconds(5);
	}
	
	
}



	

	
}

/*
 * Animates a toast image each time it is enabled. It starts at the screen point of the world
 * origin, grows and fades in, then rises 170 units while fading out, and finally deactivates
 * itself.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class ToastManager : MonoBehaviour {

	private Image img;
	private Color imgColor;
	private Vector3 defaultPos;
	// Use this for initialization
	void Awake () {
	
	}

	void OnEnable(){
		
		img=GetComponent<Image>();
		
		// The image's own colour is kept, so only its alpha changes below.
		imgColor=img.color;

		gameObject.transform.position=Camera.main.WorldToScreenPoint(Vector3.zero);

		gameObject.transform.localScale=new Vector3(0,0,0);
		
		StartCoroutine(DisableToastAfterSomeTime(2.0f));
	}

	// Update is called once per frame
	void Update () {
	
	}

	IEnumerator DisableToastAfterSomeTime(float t){


		// For t = 2 the rate is 1 per second, so each of the two phases lasts about 1 second and
		// the whole toast about t seconds.
		float rate=1.0f/(t/2);
		
		float i=0.0f;
		
		Vector3 from=new Vector3(0,0,0);
		Vector3 to=new Vector3(1,1,1);
		
		while(i<1.0f){
			
			// Time.deltaTime is scaled, so this animation does not advance while Time.timeScale is
			// 0.
			i+=rate*Time.deltaTime;
			gameObject.transform.localScale=Vector3.Lerp(from,to,i);
			imgColor=new Color(imgColor.r,imgColor.g,imgColor.b,i);
			img.color=imgColor;
			
			yield return 0;
		}

		i=0.0f;
		from=gameObject.transform.position;
		to=gameObject.transform.position;
	
		to.y=from.y+170;
		while(i<1.0f){
		
			i+=rate*Time.deltaTime;
			gameObject.transform.position=Vector3.Lerp(from,to,i);
			imgColor=new Color(imgColor.r,imgColor.g,imgColor.b,1.0f-i);
			img.color=imgColor;
			
			yield return 0;
		}
		
		gameObject.SetActive(false);
	}
}

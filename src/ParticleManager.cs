/*
 * Keeps a static reference to the most recently awakened instance and, on request, spawns the
 * center-house particle prefab, destroying each spawned copy one second later.
 */
using UnityEngine;

public class ParticleManager : MonoBehaviour {

    private GameObject tempParticle;
    private static ParticleManager particle;
    public GameObject centerHouseParticle;
    public static ParticleManager Instance {
        get {
            return particle;
        }
    }
    void Awake() {
        particle = this;
    }
    // Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
    public void CenterHouseParticle() {
        tempParticle = Instantiate(centerHouseParticle) as GameObject;
        Destroy(tempParticle, 1f);
    }
}

using UnityEngine;

public class TestAudio : MonoBehaviour {
    public AudioSource _as;
    public AudioClip ac;
	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
        if (Input.GetMouseButtonDown(0))
        {
            // PlayOneShot plays over any clips already playing instead of restarting them.
            _as.PlayOneShot(ac);
        }
	}
}

/*
 * Lets the owning player trigger one of three preset voice clips on every client. Start links the
 * Canvas's Tool/mic button to toggle its Child panel, and Btn1 to Btn3 to send PlaySpeak with
 * index 0, 1 or 2 to all clients, hiding the panel afterwards. PlaySpeak plays speakClip[index] on
 * this player's AudioSource, so speakClip needs at least three entries.
 */
using UnityEngine;

public class LivePlayerSpeark : Photon.MonoBehaviour {


    public AudioClip[] speakClip;

    AudioSource _audioSoure;

    GameObject micbtn, view;
    GameObject btn1, btn2, btn3;
	// Use this for initialization
	void Start () {
        _audioSoure = GetComponent<AudioSource>();

        // Only the owner binds the UI; remote copies just receive the RPC.
        if (photonView.isMine)
        {
            GameObject canvas_GO = GameObject.Find("Canvas");
            micbtn = canvas_GO.transform.Find("Tool/mic").gameObject;
            view = micbtn.transform.Find("Child").gameObject;


            btn1 = micbtn.transform.Find("Child/Btn1").gameObject;
            btn2 = micbtn.transform.Find("Child/Btn2").gameObject;
            btn3 = micbtn.transform.Find("Child/Btn3").gameObject;

            

            EventTriggerListener.Get(micbtn).onClick += OpenView;
            EventTriggerListener.Get(btn1).onClick += Play1;
            EventTriggerListener.Get(btn2).onClick += Play2;
            EventTriggerListener.Get(btn3).onClick += Play3;
        }

	}
    [PunRPC]
    public void PlaySpeak(int index)
    {
        _audioSoure.PlayOneShot(speakClip[index]);
    }



    void Play1(GameObject go)
    {
        photonView.RPC("PlaySpeak", PhotonTargets.All, 0);
        
        view.SetActive(false);
    }
    void Play2(GameObject go)
    {
        photonView.RPC("PlaySpeak", PhotonTargets.All, 1);

        view.SetActive(false);
    }
    void Play3(GameObject go)
    {
        photonView.RPC("PlaySpeak", PhotonTargets.All, 2);

        view.SetActive(false);
    }
    void OpenView(GameObject go)
    {
        if (view.activeInHierarchy)
        {
            view.SetActive(false);
        }
        else
        {
            view.SetActive(true);
        }
    }
}

/*
 * Drives a networked, shrinking safe zone. Only the master client, or a debug instance, runs the
 * timeline: a 35 second delay before the circles show, then repeating waits and shrinks in which
 * the outer circle moves onto a randomly placed inner circle. That client writes the results to
 * the Serialize fields, OnPhotonSerializeView streams them to the others, and Update on every
 * client applies them to the two HeGizmosCircle objects. Messages about each stage go to all
 * players through the SetPoisonMessage RPC.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

public class PoisonCircleControl : Photon.PunBehaviour, IPunObservable
{
    /// <summary>
    /// Set in Awake, so the instance that woke last is the one reachable here.
    /// </summary>
    public static PoisonCircleControl Instance;

    public HeGizmosCircle maxCircle;
    public HeGizmosCircle minCircle;
    /// <summary>
    /// Seconds since the current shrink began, set back to 0 at each new stage.
    /// </summary>
    public float moveTime;
    public Slider waitTimeSlider;

    private Vector3 oldPosi;
    private float oldCircleR;

    public float[] speedvalues;
    public int[] circleR;
    public int index = 0;
    public float waitTimeMax = 1f;
    public float waitTime = 1f;
    public bool isChanging = false;
    public bool IsDebug = false;

    /// <summary>
    /// Vertices, read on the XZ plane, of the area that Check tests the inner centre against.
    /// </summary>
    public Transform[] p_array;

    float beginShowTime = 35f;
    bool beginShow = true;

    /// <summary>
    /// These are what every client draws. They are computed on the master and received by the
    /// others through the stream.
    /// </summary>
    float SerializeMaxValue;
    float SerializeMinValue;
    Vector3 SerializeMaxPosi;  
    Vector3 SerializeMinPosi;
    private bool SerializeIsShow = false;


    void Awake()
    {
        Instance = this;
    }

    // Use this for initialization
    void Start()
    {

        // The outer circle starts at radius 450. Only the master picks the first inner centre:
        // with circleR[0] = 200 the bound is 450 - 200 - 20 = 230, so each axis moves by at most
        // 230 * 0.7 = 161.
        maxCircle.radius = 450;
        oldCircleR = maxCircle.radius;
        SerializeMaxValue = 450;

        waitTime = waitTimeMax;
        SerializeMinValue = circleR[index];

        if (PhotonNetwork.isMasterClient || IsDebug)
            GetRandomMinPosi(maxCircle.radius - SerializeMinValue - 20);

    }
    [PunRPC]
    public void SetPoisonMessage(string msg)
    {
        LiveErrorMessageUI.GetInstance().ShowErrorMessage(msg, 5f);
    }


    // Update is called once per frame
    void Update()
    {
        if (PhotonNetwork.isMasterClient || IsDebug)
        {
            if (beginShowTime > 0)
            {
                // Countdowns use the game manager's server delta, while ChangeMax advances with
                // Time.deltaTime.
                beginShowTime -= LiveGameManager.Instance.GetServerDeltaTime();
            }
            else
            {
                if (beginShow)
                {
                    beginShow = false;
                    // beginShow is cleared first, so this announcement, with the current remaining
                    // wait, is sent once.
                    this.photonView.RPC("SetPoisonMessage", PhotonTargets.All, "安全区已刷新，毒圈还有" + waitTime + "秒开始扩散。");
                }

                if(!SerializeIsShow)
                    SerializeIsShow = true;

                if (waitTime > 0)
                {
                    waitTime -= LiveGameManager.Instance.GetServerDeltaTime();
                    isChanging = false;
                }
                else
                {
                    // isChanging is false only on the first shrinking frame after a wait, so this
                    // warning goes out once per stage.
                    if (!isChanging)
                    {
                        this.photonView.RPC("SetPoisonMessage", PhotonTargets.All, "毒圈开始扩散，请尽快进入白圈内。");
                    }
                    ChangeMax();
                    isChanging = true;

                }
            }
        }

        if (SerializeIsShow)
        {
            if (!maxCircle.gameObject.activeInHierarchy)
            {
               
                maxCircle.gameObject.SetActive(true);
                minCircle.gameObject.SetActive(true);
            }
        }

      

        if (isChanging && !PhotonNetwork.isMasterClient)
        {
            // Other clients ease toward the streamed values by deltaTime * 4 each frame, which
            // smooths the gaps between stream updates. The master snaps straight to them.
            maxCircle.radius = Mathf.Lerp(maxCircle.radius, SerializeMaxValue, Time.deltaTime * 4);
            maxCircle.transform.position = Vector3.Lerp(maxCircle.transform.position, SerializeMaxPosi, Time.deltaTime * 4);
        }
        else if (isChanging && PhotonNetwork.isMasterClient)
        {
            maxCircle.radius = SerializeMaxValue;
            maxCircle.transform.position = SerializeMaxPosi;
        }
        else if (!isChanging)
        {
            maxCircle.radius = SerializeMaxValue;
            maxCircle.transform.position = SerializeMaxPosi;
        }

        //前期多个等待   后期少一点
       if (waitTimeSlider)
        {
            // The wait for stage i is waitTimeMax * (1 - 0.23 * i), the same value ChangeMax sets.
            // With waitTimeMax 60 and index 2 it is 32.4, so 16.2 seconds left fills half the
            // slider.
            float data = waitTimeMax - index * waitTimeMax * 0.23f;
            waitTimeSlider.value = (data - waitTime) / data;
        }

        // The inner circle is snapped every frame on every client and needs no smoothing.
        minCircle.radius = SerializeMinValue;
        minCircle.transform.position = SerializeMinPosi;

        if (SerializeMaxValue < 200 && !maxCircle.gameObject.activeInHierarchy)
        {
            maxCircle.gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// rate = moveTime * speedvalues[index], and it pulls the outer circle from its recorded start
    /// toward the inner circle. At speed 0.02 the move takes 50 seconds. Once rate passes 1 and
    /// stages remain, the current outer circle becomes the new start, the index advances and a new
    /// inner circle is placed. On the last stage Lerp clamps, so the outer circle rests on the
    /// inner one.
    /// </summary>
    private void ChangeMax()
    {
        moveTime += Time.deltaTime;
        float rate = moveTime * speedvalues[index];

        SerializeMaxValue = Mathf.Lerp(oldCircleR, minCircle.radius, rate);
        SerializeMaxPosi = Vector3.Lerp(oldPosi, minCircle.transform.position, rate);

        if (rate > 1 && index < circleR.Length - 1)
        {
            moveTime = 0;
            waitTime = waitTimeMax - (index + 1) * waitTimeMax * 0.23f;
            // On the master, Update has just snapped the outer transform and radius to the last
            // lerped values, so this records where the shrink ended.
            oldPosi = maxCircle.transform.position;
            oldCircleR = maxCircle.radius;

            Debug.Log("缩圈完毕");

            index++;
            SerializeMinValue = circleR[index];
            // The bound is the new gap between the radii, scaled by 0.7 in GetRandomMinPosi, so
            // the new centre stays inside the shrunken outer circle.
            GetRandomMinPosi(maxCircle.radius - SerializeMinValue);
            this.photonView.RPC("SetPoisonMessage", PhotonTargets.All, "毒圈还有" + waitTime + "秒开始扩散。");
        }

    }

    /// <summary>
    /// X and Z use two separate random angles, each scaled by 0.7 * value around the outer circle's
    /// centre, with y fixed at 1. Unlike the single-player version, it does not touch the wait
    /// timers.
    /// </summary>
    private void GetRandomMinPosi(float value)
    {
        float posiX = value * Mathf.Cos(UnityEngine.Random.Range(0f, 500f)) * 0.7f;
        float posiZ = value * Mathf.Sin(UnityEngine.Random.Range(0f, 500f)) * 0.7f;

        SerializeMinPosi = new Vector3(posiX + maxCircle.transform.position.x, 1, posiZ + maxCircle.transform.position.z);
    }

    //对小范围的中心点进行检测
    private void Check(float value)
    {
        Vector2 posi = new Vector2(SerializeMinPosi.x, SerializeMinPosi.z);
        Vector2[] v = new Vector2[p_array.Length];
        for (int i = 0; i < v.Length; i++)
        {
            v[i] = new Vector2(p_array[i].position.x, p_array[i].position.z);
        }

        if (IsPointInPolygon(posi, v))
        {
            GetRandomMinPosi(value);
            Debug.Log("重置数据");
        }

    }

    /// <summary>
    /// The reads must match the writes in count, type and order: 13 values, from SerializeMaxValue
    /// to oldPosi.
    /// </summary>
    public void OnPhotonSerializeView(PhotonStream stream, PhotonMessageInfo info)
    {
        if (stream.isWriting)
        {
            stream.SendNext(SerializeMaxValue);
            stream.SendNext(SerializeMinValue);
            stream.SendNext(SerializeMaxPosi);
            stream.SendNext(SerializeMinPosi);
            stream.SendNext(index);
            stream.SendNext(isChanging);
            stream.SendNext(waitTime);
            stream.SendNext(moveTime);
            stream.SendNext(beginShowTime);
            stream.SendNext(beginShow);
            stream.SendNext(SerializeIsShow);
            stream.SendNext(oldCircleR);
            stream.SendNext(oldPosi);
        }
        else
        {
            SerializeMaxValue = (float)stream.ReceiveNext();
            SerializeMinValue = (float)stream.ReceiveNext();
            SerializeMaxPosi = (Vector3)stream.ReceiveNext();
            SerializeMinPosi = (Vector3)stream.ReceiveNext();
            index = (int)stream.ReceiveNext();
            isChanging = (bool)stream.ReceiveNext();
            waitTime = (float)stream.ReceiveNext();
            moveTime = (float)stream.ReceiveNext();
            beginShowTime = (float)stream.ReceiveNext();
            beginShow = (bool)stream.ReceiveNext();
            SerializeIsShow = (bool)stream.ReceiveNext();
            oldCircleR = (float)stream.ReceiveNext();
            oldPosi = (Vector3)stream.ReceiveNext();
          
        }
    }






    /**
    * 判断点是否在某个范围内
    */
    public bool IsPointInPolygon(Vector2 point, Vector2[] polygon)
    {
        int count = polygon.Length;
        int j = 0;
        bool oddNodes = false;
        float x = point.x;
        float y = point.y;
        float nodeX = 0, nodeY = 0, prevNodeX = 0, prevNodeY = 0;
        prevNodeX = polygon[count - 1].x;
        prevNodeY = polygon[count - 1].y;
        while (j < count)
        {
            nodeX = prevNodeX;
            nodeY = prevNodeY;
            prevNodeX = polygon[j].x;
            prevNodeY = polygon[j].y;
            j++;
            oddNodes ^= (prevNodeY > y != nodeY > y) && (x - prevNodeX < (y - prevNodeY) * (nodeX - prevNodeX) / (nodeY - prevNodeY));
        }
        return oddNodes;
    }
}

/*
 * Plays a player's clips on one AudioSource, most of them as Photon RPC targets, along with the
 * blood and pickup particle effects. isPlayAudio mutes every clip but leaves both effects playing.
 * StepDeley is a countdown shared by the footstep and run methods and is reduced by Time.deltaTime
 * on each call, so they expect one call per frame.
 */
using UnityEngine;

public class LiveAudio : MonoBehaviour
{

    public bool isPlayAudio;
    public AudioClip[] Attacks;
    public AudioClip AttackError;
    public AudioClip BeHit;
    public AudioClip Death;
    public AudioClip Pickup;
    public AudioClip Step;
    public AudioClip ReloadButtle;
    public AudioClip NeedReload;
    public float StepDeley;

    public ParticleSystem _bloodFx;
    public ParticleSystem _pickFx;

    public AudioClip[] m_FootstepSounds; 

    private AudioSource _audioSoure;

    void Start()
    {
        _audioSoure = GetComponent<AudioSource>();
    }

    public void PlayFootStepAudio()
    {
        if (!isPlayAudio)
        {
            return;
        }
        if (StepDeley < 0)
        {
            // Random.Range with ints excludes its upper bound, so only indices 1 to Length-1 are
            // drawn; swapping the chosen clip into slot 0 keeps it out of the next draw.
            int n = UnityEngine.Random.Range(1, m_FootstepSounds.Length);
            _audioSoure.clip = m_FootstepSounds[n];
            _audioSoure.PlayOneShot(_audioSoure.clip);
            m_FootstepSounds[n] = m_FootstepSounds[0];
            m_FootstepSounds[0] = _audioSoure.clip;
            StepDeley = _audioSoure.clip.length;
        }
        else
        {
            StepDeley -= Time.deltaTime;
        }
    }

    public void PlayRunAudio(float speed)
    {
        if (isPlayAudio)
        {
            if (StepDeley < 0)
            {
                int n = UnityEngine.Random.Range(1, m_FootstepSounds.Length);
                
                _audioSoure.PlayOneShot(m_FootstepSounds[n]);
                // The wait scales inversely with speed: a 0.5 s clip waits 0.25 s at speed 4.8 and
                // the full 0.5 s at speed 2.4.
                StepDeley = m_FootstepSounds[n].length * (2.4f / speed);
            }
            else
            {
                StepDeley -= Time.deltaTime;
            }
        }
    }

    [PunRPC]
    public void PlayReloadButtle()
    {
        if (isPlayAudio)
        {
            _audioSoure.PlayOneShot(ReloadButtle);
        }
    }

    public void PlayNeedReloadButtle()
    {
        if (isPlayAudio)
        {
            _audioSoure.PlayOneShot(NeedReload);
        }
    }

    [PunRPC]
    public void PlayAttackAudio(int weaponType, Vector3 posi)
    {
        if (isPlayAudio)
        {
            // weaponType here is the sender's weapon audioIndex, not its weapon type.
            _audioSoure.PlayOneShot(Attacks[weaponType]);
        }
    }

    [PunRPC]
    public void PlayAttackErrorAudio(int weaponType, Vector3 posi)
    {
        if (isPlayAudio)
        {
            _audioSoure.PlayOneShot(AttackError);
        }
    }

    [PunRPC]
    public void PlayBeHitAudio(Vector3 posi)
    {
        if (isPlayAudio)
        {
            _audioSoure.PlayOneShot(BeHit);
        }
        _bloodFx.Play();
    }

    [PunRPC]
    public void PlayDeathAudio(Vector3 posi)
    {
        if (isPlayAudio)
        {
            _audioSoure.PlayOneShot(Death);
        }
    }

    [PunRPC]
    public void PlayPickupAudio(Vector3 posi)
    {
        if (isPlayAudio)
        {
            _audioSoure.PlayOneShot(Pickup);
        }
        _pickFx.Play();
    }
}

/*
 * Runs the timed opening sequence, driven by seconds since Start. The screen fades in from black,
 * then random eye blinks darken it while motion blur and depth of field ease off. It then fades to
 * black, the player gets normal control back and the screen fades in again. Finally the music
 * starts and this object switches itself off. Start must run first, because it records the
 * player's speed, rotation and look angle before InitPlayerPosition overwrites them, and it builds
 * the post-processing volumes that Update drives.
 */
using UnityEngine.Rendering.PostProcessing;
using UnityEngine;
using UnityEngine.UI;

using R = UnityEngine.Random;

public class StartScene : MonoBehaviour {

    public float restrained_angle;
    public float intro_fading;
    public float outro_fading;
    public float total_duration;

    public AudioSource music;
    public AudioSource intro_voice;

    /// <summary>
    /// dt is recalculated every frame as seconds since Start, and each phase in Update is chosen by
    /// comparing it with the durations below.
    /// </summary>
    private float t0, dt;
    private float init_speed;
    private float init_angle;

    public GameObject Player;
    public MouseLook ML;

    public CanvasGroup black;

    /// <summary>
    /// The shutter angle falls linearly from this value toward 0 over total_duration, but updates
    /// stop when blinking ends, so with total_duration 10 and outro_fading 1 it is left at 600.
    /// </summary>
    private float motionBlurStrength = 3000;
    /// <summary>
    /// The focal length is DOFFinal plus DOFMax scaled by the share of blinking time still left, so
    /// it reaches DOFFinal when blinking ends at total_duration minus two outro_fading.
    /// </summary>
    private float DOFMax = 150;
    private float DOFFinal = 5;
    private float CAIntensity = 0.4f;
    private float eye_fade_out_duration;
    private float eye_fade_in_duration;
    private float closing_done;
    private float opening_done;
    private float eye_movement_beginning;
    private float eye_movement_end;

    public float eye_fade_in_min;
    public float eye_fade_in_max;

    public float eye_fade_out_min;
    public float eye_fade_out_max;

    public float delta_close_min;
    public float delta_close_max;

    private Vector3 init_rotation;

    private bool hasReplaced;

    private PostProcessVolume MBVolume, DOFVolume, CAVolume;
    private MotionBlur motionBlur;
    private DepthOfField DOF;
    private ChromaticAberration chromatic;


    // =========================================================================
    // =========================================================================
    void Start()
    {
        t0 = Time.time;
        init_speed = Player.GetComponent<PlayerMovement>().speed;
        init_rotation = Player.transform.eulerAngles;
        init_angle = ML.angle;
        black.alpha = 1;

        InitPlayerPosition();

        // ---- Motion blur ----
        motionBlur = ScriptableObject.CreateInstance<MotionBlur>();
        motionBlur.enabled.Override(true);
        motionBlur.shutterAngle.Override(motionBlurStrength);
        MBVolume = PostProcessManager.instance.QuickVolume(LayerMask.NameToLayer("PostProcessing"), 100, motionBlur);

        // ---- Chromatic aberration ----
        chromatic = ScriptableObject.CreateInstance<ChromaticAberration>();
        chromatic.enabled.Override(true);
        chromatic.intensity.Override(CAIntensity);
        chromatic.fastMode.Override(true);
        CAVolume = PostProcessManager.instance.QuickVolume(LayerMask.NameToLayer("PostProcessing"), 100, chromatic);

        // ---- Depth of Field ----
        DOF = ScriptableObject.CreateInstance<DepthOfField>();
        DOF.enabled.Override(true);
        DOF.focalLength.Override(DOFMax);
        DOFVolume = PostProcessManager.instance.QuickVolume(LayerMask.NameToLayer("PostProcessing"), 100, DOF);

        intro_voice.Play();
    }


    // =========================================================================
    // =========================================================================
    void Update()
    {
        dt = Time.time - t0;

        // ---- Fade In ----
        if (dt < intro_fading)
        {
            black.alpha = 1 - (dt / intro_fading);
        }
        // ---- Eye blinking ----
        else if (dt > intro_fading && dt < total_duration - 2 * outro_fading)
        {
            // Zero means no blink is scheduled, so a start time delta_close seconds ahead and
            // random close and open lengths are picked. With dt 3, delta 2, close 0.5 and open
            // 0.5, the eye closes from 5 to 5.5 and reopens until 6, and the reset below then
            // schedules the next blink.
            if (eye_movement_beginning == 0)
            {
                eye_movement_beginning = dt + R.Range(delta_close_min, delta_close_max);
                eye_fade_in_duration = R.Range(eye_fade_in_min, eye_fade_in_max);
                eye_fade_out_duration = R.Range(eye_fade_out_min, eye_fade_out_max);
                eye_movement_end = eye_movement_beginning + eye_fade_in_duration + eye_fade_out_duration;
            }

            if (dt > eye_movement_beginning && dt < eye_movement_beginning + eye_fade_in_duration) //Fade in : close
            {
                // Darkness peaks at 0.8, so a blink never fully hides the view.
                black.alpha = 0.8f * (dt - eye_movement_beginning) / eye_fade_in_duration;
            }   
            else if (dt > eye_movement_beginning + eye_fade_in_duration && dt < eye_movement_end) //Fade out : open
            {
                black.alpha = 0.8f * (1 - (dt - (eye_movement_beginning + eye_fade_in_duration)) / eye_fade_out_duration); 
            }
            else if (dt > eye_movement_end)
            {
                eye_movement_beginning = 0;
            }

            // ---- Motion Blur ----strong -> nothing
            motionBlur.shutterAngle.Override(motionBlurStrength - motionBlurStrength * dt / total_duration);

            // ---- DOF ----far -> close
            DOF.focalLength.Override(DOFFinal + DOFMax - (DOFMax) * (dt / (total_duration - 2 * outro_fading)));
        }
        // ---- Time dur-2 : Fade to black ----
        else if (dt > total_duration-2*outro_fading && dt < total_duration-outro_fading)
        {
            // Max keeps a darker blink in progress from brightening before the fade climbs past
            // it. With total_duration 10 and outro_fading 1, this phase runs from 8 to 9.
            black.alpha = Mathf.Max(black.alpha, (dt-(total_duration-2*outro_fading))/outro_fading);
        }
        // ---- Time dur-2+1=dur-1 : Fade out and Unlock ----
        else if (dt > total_duration - outro_fading && dt < total_duration)
        {
            if (!hasReplaced)
            {
                // Runs once, behind full black, before the last fade shows the restored view.
                ReplacePlayer();
                hasReplaced = true;
            }

            black.alpha = (1- (dt - (total_duration - outro_fading)) / outro_fading);
        }
        // ---- Time dur : We disable this script ----
        else if (dt > total_duration)
        {
            // Deactivating the GameObject stops further Update calls, so the music start and
            // volume teardown happen once.
            music.Play();
            RuntimeUtilities.DestroyVolume(MBVolume, true, true);
            RuntimeUtilities.DestroyVolume(CAVolume, true, true);
            gameObject.SetActive(false);
        }
    }


    private void InitPlayerPosition()
    {
        // Speed 0 makes PlayerMovement skip its movement branch, which holds the player in this
        // pose until ReplacePlayer restores the values saved in Start.
        Player.GetComponent<CharacterController>().enabled = false;
        Player.GetComponent<PlayerMovement>().speed = 0;
        ML.angle = restrained_angle;
        Player.transform.Translate(-0.6f * Player.transform.up);
        Player.transform.eulerAngles = new Vector3(90, 180, 0);
    }


    private void ReplacePlayer()
    {
        Player.transform.eulerAngles = init_rotation;
        Player.GetComponent<PlayerMovement>().speed = init_speed;
        Player.GetComponent<CharacterController>().enabled = true;
        ML.angle = init_angle;
    }
}

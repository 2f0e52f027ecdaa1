/*
 * Plays a list of sprites frame by frame on the attached Image. Update adds up frame time and,
 * every 1/FPS seconds, steps m_SpriteIndex forward or backward. At the ends the index wraps,
 * bounces or stops, depending on Loop and startToEndToStart. DrawCurFrame then sets the sprite,
 * optionally applies native size, and reports the frame through curDelegete. The public methods
 * only set the index and these flags, and Update acts on them on later frames.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

[RequireComponent(typeof(Image))]
public class UISpriteAnimation : MonoBehaviour
{
    private Image mCurImage;
    public List<Sprite> SpriteFrames;
    private int m_SpriteIndex;
    float timeCount;

    public bool IsPlaying;

    /// <summary>
    /// Receives the index of the frame just drawn.
    /// </summary>
    public delegate void GetCurFrame( int frame);

    public  GetCurFrame curDelegete;

    /// <summary>
    /// With FPS at 0, 1 / FPS is infinity, so no frame ever advances.
    /// </summary>
    public float FPS = 5;

    public bool Foward = true;

    public bool startToEndToStart = false;

    public bool AutoPlay = false;

    public bool Loop = false;

    /// <summary>
    /// A value of -1 never matches, because the index is always in range when it is compared.
    /// </summary>
    int m_SoundBeginFrame = -1;
    string m_SoundName = string.Empty;
    /// <summary>
    /// When true, each drawn frame resizes the Image to the sprite's native size. The PlayAnimate
    /// methods that take a flag overwrite it.
    /// </summary>
    bool isNativeSize = true;
    public int GetMaxFrame
    {
        get { return SpriteFrames.Count; }
    }


    public void SetColor(Color color)
    {
        if (mCurImage != null)
        {
            mCurImage.color = color;
        }
    }


    public void SetSoundInfo(int soundBeginFrame,string soundName)
    {
          m_SoundBeginFrame = soundBeginFrame;
          m_SoundName = soundName;
    }

    void Awake()
    {

        mCurImage = GetComponent<Image>();
    }

    // Use this for initialization
    void Start()
    {
        if (AutoPlay)
            Play();
        else

            IsPlaying = false;
    }

    /// <summary>
    /// Stop animation (also resets the frame to the beginning).
    /// </summary>
    public void Stop()
    {
        m_SpriteIndex = 0;
        DrawCurFrame(m_SpriteIndex);
        IsPlaying = false;
    }

    /// <summary>
    /// Play backwards
    /// </summary>
    public void PlayAnimate()
    {
        // The index is not reset, so playback runs backward from the frame currently shown.
        IsPlaying = true;
        Foward = false;
        startToEndToStart = false;
    }

    public void PlayAnimateWithSpriteColor(bool needSetSpriteNative = true)
    {
        isNativeSize = needSetSpriteNative;
        m_SpriteIndex = 0;
        DrawCurFrame(m_SpriteIndex);
        IsPlaying = true;
        Foward = true;
        AutoPlay = true;
        startToEndToStart = false;
    }

    public void AnimateSetToFirstFrame()
    {
        m_SpriteIndex = 0;
        DrawCurFrame(m_SpriteIndex);
        Play();
    }

    void Update()
    {
        if (!IsPlaying || GetMaxFrame == 0)
        {
            return;
        }

        timeCount += Time.deltaTime;
        // timeCount is reset to 0 rather than reduced, so time past the interval is dropped. At
        // FPS 5 the interval is 0.2 s, and a 0.25 s frame loses its extra 0.05 s.
        if (timeCount > 1 / FPS)
        {
            timeCount = 0;
            // The index is checked before stepping, so the sound plays on the tick that leaves
            // that frame.
            if (m_SpriteIndex == m_SoundBeginFrame)
            {
                SoundManager.GetInstance().PlayEffect(m_SoundName);
            }

            if (Foward)
                m_SpriteIndex++;
            else
                m_SpriteIndex--;

            if (m_SpriteIndex >= GetMaxFrame)
            {
                if (Loop)
                {
                    if (startToEndToStart)
                    {
                        // With 4 frames the index goes from 4 to 2 and the direction reverses, so
                        // the last frame is not shown twice. With 1 frame, -1 is clamped to 0.
                        m_SpriteIndex = GetMaxFrame - 2;

                        if (m_SpriteIndex < 0)
                        {
                            m_SpriteIndex = 0;
                        }

                        Foward = !Foward;
                    }
                    else
                    {
                        m_SpriteIndex = 0;
                    }
                }
                else
                {
                    // Stopping here skips the draw, so the frame shown last stays on screen.
                    IsPlaying = false;
                    return;
                }
            }
            else if (m_SpriteIndex < 0)
            {
                if (Loop)
                {
                    if (startToEndToStart)
                    {
                        // Bouncing at the start resumes at index 1, so frame 0 is not repeated.
                        // With a single frame the index is clamped to 0.
                        m_SpriteIndex = 1;
                        if (m_SpriteIndex >= GetMaxFrame)
                        {
                            m_SpriteIndex = GetMaxFrame - 1;
                        }

                        Foward = !Foward;
                    }
                    else
                    {
                        m_SpriteIndex = GetMaxFrame - 1;
                    }
                }
                else
                {
                    IsPlaying = false;
                    return;
                }
            }

            DrawCurFrame(m_SpriteIndex);
        }
    }

    public void PlayAnimtionWithAutoPlay(bool needSetSpriteNative = true)
    {
        isNativeSize = needSetSpriteNative;
        m_SpriteIndex = 0;
        DrawCurFrame(m_SpriteIndex);
        IsPlaying = true;
        Foward = true;
        AutoPlay = true;
        // The bounce takes effect only when Loop is true. Without Loop, playback stops at the last
        // frame.
        startToEndToStart = true;
    }


    void DrawCurFrame(int curFrame)
    {
        if (mCurImage == null)
        {
            mCurImage = GetComponent<Image>();
        }
        // curFrame must be a valid index. Stop, AnimateSetToFirstFrame and the PlayAnimate methods
        // draw index 0, so they need at least one frame.
        mCurImage.sprite = SpriteFrames[curFrame];

        if (isNativeSize)
        {
            mCurImage.SetNativeSize();
        }
        if (curDelegete != null)
        {
            curDelegete(curFrame);
        }
    }

    /// <summary>
    /// Resume animation after it was paused.
    /// </summary>
    public void Resume()
    {

        if (!IsPlaying)
        {
            IsPlaying = true;
        }
    }


    /// <summary>
    /// Pause animation (does not change the frame)
    /// </summary>
    public void Pause()
    {

        IsPlaying = false;
    }

    public void SetAnimationToEnd()
    {

        // This shows the last frame and stops. A later Resume with Foward true steps past the end
        // and then wraps or stops on the next tick.
        m_SpriteIndex = SpriteFrames.Count - 1;
        DrawCurFrame(m_SpriteIndex);
        IsPlaying = false;
    }

    /// <summary>
    /// Play forwards
    /// </summary>
    public void Play()
    {

        IsPlaying = true;
        Foward = true;
        startToEndToStart = false;
    }
}

/*
 * Steps an Image through a list of sprites at FPS frames per second, the same way
 * UISpriteAnimation does. Here a Yoyo flag drives bouncing at both ends. DrawCurFrame sets each
 * sprite, optionally applies native size, and reports the index through curDelegete. The public
 * methods set the index and the IsPlaying and Foward flags, which Update acts on.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

[RequireComponent(typeof(Image))]
public class UISpriteAnimationPro : MonoBehaviour
{
    private Image mCurImage;
    public List<Sprite> SpriteFrames;
    private int m_SpriteIndex;
    float timeCount;
    public bool IsPlaying;
    public delegate void GetCurFrame(int frame);
    public GetCurFrame curDelegete;
    public float FPS = 5;
    public bool Foward = true;
    public bool AutoPlay = false;
    public bool Loop = false;
    /// <summary>
    /// Yoyo is checked before Loop at both ends, so a yoyo animation bounces indefinitely whether
    /// Loop is set or not.
    /// </summary>
    public bool Yoyo = false;
    int m_SoundBeginFrame = -1;
    string m_SoundName = string.Empty;
    bool isNativeSize = true;
    public void ResumeAnimate()
    {
        if (!IsPlaying)
        {
            IsPlaying = true;
        }
    }
    /// <summary>
    /// Restarts from frame 0 moving forward, and applies the native-size choice to every later
    /// frame.
    /// </summary>
    public void PlayAnimateWithSpriteColor(bool needSetSpriteNative = true)
    {
        isNativeSize = needSetSpriteNative;
        m_SpriteIndex = 0;
        DrawCurFrame(m_SpriteIndex);
        IsPlaying = true;
        Foward = true;
        AutoPlay = true;
    }
    /// <summary>
    /// This only reverses the direction from the current frame. Whether it bounces at the ends
    /// still depends on Yoyo.
    /// </summary>
    public void PlayAnimateOfYoyo()
    {
        IsPlaying = true;
        Foward = false;
    }
    /// <summary>
    /// Pause animation (does not change the frame)
    /// </summary>
    public void Pause()
    {

        IsPlaying = false;
    }
    public int GetMaxFrame
    {
        get { return SpriteFrames.Count; }
    }
    void Update()
    {
        if (!IsPlaying || GetMaxFrame == 0)
        {
            return;
        }


        timeCount += Time.deltaTime;
        // timeCount is reset to 0, so any time past the 1/FPS interval is dropped rather than
        // carried over.
        if (timeCount > 1 / FPS)
        {
            timeCount = 0;
            // The index is checked before stepping, so the sound plays as that frame is left, and
            // the default of -1 never plays.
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
                if (Yoyo)
                {
                    // Turning at the end goes from 5 frames to index 3; a single frame stays at 0.
                    m_SpriteIndex = Mathf.Max(GetMaxFrame - 2, 0);
                    // The direction is set explicitly rather than toggled, so the next step always
                    // moves back toward the start.
                    Foward = false;

                }
                else if (Loop)
                {
                    m_SpriteIndex = 0;

                }
                else
                {
                    IsPlaying = false;
                    return;
                }
            }
            else if (m_SpriteIndex < 0)
            {
                if (Yoyo)
                {
                    // Turning at the start goes to index 1; a single frame stays at 0.
                    m_SpriteIndex = Mathf.Min(1, GetMaxFrame - 1);
                    Foward = true;

                }
                else if (Loop)
                {
                    // Looping backward wraps to the last frame. With 5 frames, -1 becomes 4.
                    m_SpriteIndex = GetMaxFrame - 1;

                }
                else
                {
                    // Stopping here skips the draw, so the last frame shown stays on screen.
                    IsPlaying = false;
                    return;
                }
            }

            DrawCurFrame(m_SpriteIndex);
        }
    }
    void Start()
    {
        if (AutoPlay)
            Play();
        else

            IsPlaying = false;
    }

    /// <summary>
    /// Play forwards
    /// </summary>
    public void Play()
    {

        IsPlaying = true;
        Foward = true;
    }

    public void AnimateSetToFirstFrame()
    {
        m_SpriteIndex = 0;
        DrawCurFrame(m_SpriteIndex);
        Play();
    }
    public void SetSoundInfo(int soundBeginFrame, string soundName)
    {
        m_SoundBeginFrame = soundBeginFrame;
        m_SoundName = soundName;
    }
    public void SetColor(Color color)
    {
        if (mCurImage != null)
        {
            mCurImage.color = color;
        }
    }
    void DrawCurFrame(int curFrame)
    {
        if (mCurImage == null)
        {
            mCurImage = GetComponent<Image>();
        }
        // curFrame must be in range. Stop, AnimateSetToFirstFrame and PlayAnimateWithSpriteColor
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
    /// Stop animation (also resets the frame to the beginning).
    /// </summary>
    public void Stop()
    {
        m_SpriteIndex = 0;
        DrawCurFrame(m_SpriteIndex);
        IsPlaying = false;
    }

    void Awake()
    {

        mCurImage = GetComponent<Image>();
    }

    public void AnimateSetToLastFrame()
    {

        // This shows the last frame and stops without changing Foward, so what a later
        // ResumeAnimate does depends on the direction that was last set.
        m_SpriteIndex = SpriteFrames.Count - 1;
        DrawCurFrame(m_SpriteIndex);
        IsPlaying = false;
    }
}

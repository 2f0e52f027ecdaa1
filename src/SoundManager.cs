/*
 * Plays background music and sound effects through the first three AudioSources found on this
 * object or its parents: index 0 loops the music, while 1 and 2 carry effects and voices, most new
 * sounds taking 1 when it is idle and 2 otherwise. Init or Reload has to run before playback,
 * because they build the clip table from every AudioClip under the Resources folder "AudioClip"
 * and collect the sources the other methods index. Key-based calls map a value's ToString to a
 * clip name through dicAudioSource, then look that name up in dicAudioClip. PlayerPrefs decides
 * audibility: a nonzero BgmKey mutes music, and a nonzero SeKey skips effects and voices.
 */
using System.Collections.Generic;
using UnityEngine;
public partial class SoundManager : LMMonoSingleton<SoundManager>
{
	/// <summary>
	/// Maps the ToString of a key value, such as an enum member name, to a clip name in
	/// dicAudioClip; the ForKey methods, UnloadSounds and ReleaseSounds read it.
	/// </summary>
	private Dictionary<string, string> dicAudioSource;

	/// <summary>
	/// Clip name to clip, filled by Init and Reload from Resources.
	/// </summary>
	private Dictionary<string, AudioClip> dicAudioClip;

	private AudioSource[] audioSources;

	/// <summary>
	/// Counts looping voices started by PlayVoiceForName and PlayVoiceLoop; being static, it is
	/// shared by every SoundManager and survives Reload.
	/// </summary>
	private static int playeffectNum = 0;

	/// <summary>
	/// -1 until the first background-music call, then cached: 0 when LoginManager reports
	/// GetIsWebui, otherwise 1.
	/// </summary>
	private int sound_identifier = -1;

	private void Prepare() { }

	public void Init()
	{
		this.dicAudioSource = new Dictionary<string, string>();
		this.dicAudioClip = new Dictionary<string, AudioClip>();
		AudioClip[] audios = Resources.LoadAll<AudioClip>("AudioClip");
		for (int index = 0; index < audios.Length; index++)
		{
			try
			{
				// Add throws on a repeated name; the exception is logged and skipped, so the first
				// clip loaded under a name is kept.
				this.dicAudioClip.Add(audios[index].name, audios[index]);
			}
			catch (System.Exception message)
			{
				Debug.Log(message);
			}
		}
		// The order of this array fixes which source acts as channel 0, 1 and 2.
		this.audioSources = base.transform.GetComponentsInParent<AudioSource>();
	}

	/// <summary>
	/// Rebuilds both tables and the source list exactly as Init does, which also empties
	/// dicAudioSource.
	/// </summary>
	public void Reload()
	{
		this.dicAudioSource = new Dictionary<string, string>();
		this.dicAudioClip = new Dictionary<string, AudioClip>();
		AudioClip[] audios = Resources.LoadAll<AudioClip>("AudioClip");
		for (int index = 0; index < audios.Length; index++)
		{
			try
			{
				this.dicAudioClip.Add(audios[index].name, audios[index]);
			}
			catch (System.Exception message)
			{
				Debug.Log(message);
			}
		}
		this.audioSources = base.transform.GetComponentsInParent<AudioSource>();
	}

	private void OnDestroy()
	{
	}

	internal void UnloadSounds(SoundConfig.Group group, System.Type targetType)
	{
		try
		{
			// Enum.GetValues throws for a type that is not an enum; the catch logs the message and
			// nothing is removed.
			foreach (object value in System.Enum.GetValues(targetType))
			{
				string key = value.ToString();
				if (!this.dicAudioSource.ContainsKey(key))
					continue;
				string clipName = this.dicAudioSource[key];
				// Dropping the clip name also leaves any other key that maps to the same name
				// without a clip to find.
				if (this.dicAudioClip.ContainsKey(clipName))
					this.dicAudioClip.Remove(clipName);
				this.dicAudioSource.Remove(key);
			}
		}
		catch (System.Exception ex)
		{
			Debug.LogError(ex.Message);
		}
	}

	public void PlayBgMusicForKey(string soundName, bool fromAssetBundle = false)
	{
		AudioClip clip = null;
		if (sound_identifier == -1)
		{
			sound_identifier = 1;
			if (LMMonoSingleton<LoginManager>.GetInstance().GetIsWebui())
			{
				sound_identifier = 0;
			}
		}
		// The clip from LoginManager is tried on the web build or in the Windows editor unless
		// fromAssetBundle is set; when it is null the named clip from dicAudioClip is used
		// instead.
		if (sound_identifier == 0 || UnityEngine.Application.platform == RuntimePlatform.WindowsEditor)
		{
			clip = (fromAssetBundle ? null : LMMonoSingleton<LoginManager>.GetInstance().AudioClip);
		}
		// A stored BgmKey of 0 means audible; any other value starts the track muted but still
		// playing, so it becomes audible mid-track when unmuted.
		int soundState = PlayerPrefs.GetInt(SoundConfig.BgmKey, 0);
		if (clip != null)
		{
			this.audioSources[0].clip = clip;
			this.audioSources[0].loop = true;
			this.audioSources[0].mute = soundState != 0;
			this.audioSources[0].Play();
		}
		else
		{
			// Returns quietly if Init or Reload has not run yet.
			if (dicAudioClip == null)
				return;
			if (this.dicAudioClip.ContainsKey(soundName))
			{
				this.audioSources[0].clip = this.dicAudioClip[soundName];
				this.audioSources[0].loop = true;
				this.audioSources[0].mute = soundState != 0;
				this.audioSources[0].Play();
			}
			else
			{
				Debug.LogError("bgName : " + soundName + " is not exist !!!");
			}
		}
	}

	public void PlayEffectOnSource(AudioSource au, string soundName)
	{
		// A nonzero SeKey skips playback entirely, so inside this branch soundState is 0 and mute
		// is always set false.
		int soundState = PlayerPrefs.GetInt(SoundConfig.SeKey, 0);
		if (soundState == 0)
		{
			if (dicAudioClip.ContainsKey(soundName))
			{
				// Replaces whatever clip the caller's source held and plays it once.
				au.clip = this.dicAudioClip[soundName];
				au.loop = false;
				au.mute = soundState > 0;
				au.Play();
			}
			else
			{
				Debug.LogError("soundName : " + soundName + " is not exist !!!");
			}
		}
	}

	/// <summary>
	/// Does the same as PlayEffectOnSource.
	/// </summary>
	public void PlaySoundOnSource(AudioSource au, string soundName)
	{
		int soundState = PlayerPrefs.GetInt(SoundConfig.SeKey, 0);
		if (soundState == 0)
		{
			if (dicAudioClip.ContainsKey(soundName))
			{
				au.clip = this.dicAudioClip[soundName];
				au.loop = false;
				au.mute = soundState > 0;
				au.Play();
			}
			else
			{
				Debug.LogError("soundName : " + soundName + " is not exist !!!");
			}
		}
	}

	public void ResumeBgm()
	{
		// Resumes channel 0 after PauseBgMusci or PauseSoundAll.
		audioSources[0].UnPause();
	}

	public void PlayEffectForName(string soundName)
	{
		int soundState = PlayerPrefs.GetInt(SoundConfig.SeKey, 0);
		if (soundState == 0)
		{
			if (dicAudioClip.ContainsKey(soundName))
			{
				// Channel 1 is taken when idle, otherwise channel 2 is overwritten even if busy:
				// three effects in quick succession play on 1, on 2, then the third replaces the
				// second on 2.
				if (!this.audioSources[1].isPlaying)
				{
					this.audioSources[1].clip = this.dicAudioClip[soundName];
					this.audioSources[1].loop = false;
					this.audioSources[1].mute = soundState > 0;
					this.audioSources[1].Play();
				}
				else
				{
					this.audioSources[2].clip = this.dicAudioClip[soundName];
					this.audioSources[2].loop = false;
					this.audioSources[2].mute = soundState > 0;
					this.audioSources[2].Play();
				}
			}
			else
			{
				Debug.LogError("soundName : " + soundName + " is not exist !!!");
			}
		}
	}

	public void PauseBgMusci()
	{
		this.audioSources[0].Pause();
	}

	/// <summary>
	/// Stops voices first, so the StopVoiceLoop call afterwards finds loop already cleared on
	/// channels 1 and 2 and only lowers playeffectNum.
	/// </summary>
	public void UnloadAudio()
	{
		StopAllVoice();
		StopBgMusic();
		StopVoiceLoop();
	}

	/// <summary>
	/// Removes entries for every value of targetType in the same way as UnloadSounds.
	/// </summary>
	internal void ReleaseSounds(SoundConfig.Group group, System.Type targetType)
	{
		try
		{
			foreach (object value in System.Enum.GetValues(targetType))
			{
				string key = value.ToString();
				if (!this.dicAudioSource.ContainsKey(key))
					continue;
				string clipName = this.dicAudioSource[key];
				if (this.dicAudioClip.ContainsKey(clipName))
					this.dicAudioClip.Remove(clipName);
				this.dicAudioSource.Remove(key);
			}
		}
		catch (System.Exception ex)
		{
			Debug.LogError(ex.Message);
		}
	}

	public void PlayBgMusic(string bgName, bool fromAssetBundle = false)
	{
		AudioClip clip = null;
		if (sound_identifier == -1)
		{
			sound_identifier = 1;
			if (LMMonoSingleton<LoginManager>.GetInstance().GetIsWebui())
			{
				sound_identifier = 0;
			}
		}
		if (sound_identifier == 0 || UnityEngine.Application.platform == RuntimePlatform.WindowsEditor)
		{
			clip = (fromAssetBundle ? null : LMMonoSingleton<LoginManager>.GetInstance().AudioClip);
		}
		int soundState = PlayerPrefs.GetInt(SoundConfig.BgmKey, 0);
		if (clip != null)
		{
			this.audioSources[0].clip = clip;
			this.audioSources[0].loop = true;
			this.audioSources[0].mute = soundState != 0;
			this.audioSources[0].Play();
		}
		else
		{
			if (dicAudioClip == null)
				return;
			if (this.dicAudioClip.ContainsKey(bgName))
			{
				this.audioSources[0].clip = this.dicAudioClip[bgName];
				this.audioSources[0].loop = true;
				this.audioSources[0].mute = soundState != 0;
				this.audioSources[0].Play();
			}
			else
			{
				Debug.LogError("bgName : " + bgName + " is not exist !!!");
			}
		}
	}

	/// <summary>
	/// As PlayBgMusic, but a track that is already playing goes on without a restart.
	/// </summary>
	public void PlayBGMWithNoSamePlay(string bgName)
	{
		// The null and key checks come first so the indexer cannot throw; an unknown name falls
		// through to PlayBgMusic, which logs it.
		if (dicAudioClip != null && dicAudioClip.ContainsKey(bgName) && this.audioSources[0].clip == this.dicAudioClip[bgName] && this.audioSources[0].isPlaying)
		{
			return;
		}
		PlayBgMusic(bgName);
	}

	public void UnPauseBgMusic()
	{
		this.audioSources[0].UnPause();
	}

	public void PlaySoundEffectForKey<T>(T SoundeType)
	{
		// For an enum this is the member name; values with no entry in dicAudioSource are ignored
		// without a log.
		string key = SoundeType.ToString();
		if (this.dicAudioSource.ContainsKey(key))
		{
			// Goes through PlaySoundEffectForName, which swaps the music clip on channel 0 rather
			// than playing a one-shot effect.
			this.PlaySoundEffectForName(this.dicAudioSource[key]);
		}
	}

	/// <summary>
	/// Linear search of GameManager's UI sound list for an entry whose CompareTo gives 0; a null
	/// list gives false.
	/// </summary>
	private bool EffectCheck(string seStr)
	{
		string[] uiSeList = LMMonoSingleton<GameManager>.GetInstance().GetUISeList();
		bool result = false;
		if (uiSeList != null)
		{
			for (int i = 0; i < uiSeList.Length; i++)
			{
				if (uiSeList[i].CompareTo(seStr) == 0)
				{
					result = true;
					break;
				}
			}
		}
		return result;
	}

	/// <summary>
	/// Same test as EffectCheck.
	/// </summary>
	private bool IsUiSe(string seStr)
	{
		string[] uiSeList = LMMonoSingleton<GameManager>.GetInstance().GetUISeList();
		bool result = false;
		if (uiSeList != null)
		{
			for (int i = 0; i < uiSeList.Length; i++)
			{
				if (uiSeList[i].CompareTo(seStr) == 0)
				{
					result = true;
					break;
				}
			}
		}
		return result;
	}

	public bool IsSoundPlaying()
	{
		// False while the music is paused or stopped as well as after it ends.
		return this.audioSources[0].isPlaying;
	}

	/// <summary>
	/// Reapplies the stored BGM setting to channel 0; it neither flips nor writes PlayerPrefs.
	/// </summary>
	public void ToggleBGM()
	{
		int soundState = PlayerPrefs.GetInt(SoundConfig.BgmKey, 0);
		this.audioSources[0].mute = soundState != 0;
	}

	public void RefreshBgmMute()
	{
		int soundState = PlayerPrefs.GetInt(SoundConfig.BgmKey, 0);
		this.audioSources[0].mute = soundState != 0;
	}

	public bool IsMusicMute()
	{
		return this.audioSources[0].mute;
	}

	/// <summary>
	/// Silences the music without stopping it; RefreshBgmMute brings back the player's setting.
	/// </summary>
	public void MuteMusic()
	{
		this.audioSources[0].mute = true;
	}

	public void PauseSoundAll()
	{
		this.audioSources[0].Pause();
	}

	public void StopBgMusic()
	{
		this.audioSources[0].Stop();
	}

	public void StopBackgroundMusic()
	{
		this.audioSources[0].Stop();
	}

	/// <summary>
	/// Stops both effect channels and clears their clip and loop, but leaves playeffectNum as it
	/// is.
	/// </summary>
	public void StopVoice()
	{
		this.audioSources[1].Stop();
		this.audioSources[1].clip = null;
		this.audioSources[1].loop = false;
		this.audioSources[2].Stop();
		this.audioSources[2].clip = null;
		this.audioSources[2].loop = false;
	}

	/// <summary>
	/// Like PlayEffectForName but loops the clip and adds one to playeffectNum; a skipped call,
	/// with SeKey set or an unknown name, adds nothing.
	/// </summary>
	public void PlayVoiceForName(string soundName)
	{
		int soundState = PlayerPrefs.GetInt(SoundConfig.SeKey, 0);
		if (soundState == 0)
		{
			if (dicAudioClip.ContainsKey(soundName))
			{
				if (!this.audioSources[1].isPlaying)
				{
					this.audioSources[1].clip = this.dicAudioClip[soundName];
					this.audioSources[1].loop = true;
					this.audioSources[1].mute = soundState > 0;
					this.audioSources[1].Play();
					playeffectNum++;
				}
				else
				{
					this.audioSources[2].clip = this.dicAudioClip[soundName];
					this.audioSources[2].loop = true;
					this.audioSources[2].mute = soundState > 0;
					this.audioSources[2].Play();
					playeffectNum++;
				}
			}
			else
			{
				Debug.LogError("soundName : " + soundName + " is not exist !!!");
			}
		}
	}

	public void StopVoiceForKey<T>(T SoundeType)
	{
		string key = SoundeType.ToString();
		if (this.dicAudioSource.ContainsKey(key))
		{
			this.StopVoice(this.dicAudioSource[key]);
		}
	}

	/// <summary>
	/// Stops a channel only if it is playing this exact clip; loop and playeffectNum stay
	/// unchanged, so a looping voice stopped here still counts toward StopVoiceLoop.
	/// </summary>
	public void StopVoice(string SoundeType)
	{
		if (this.dicAudioClip.ContainsKey(SoundeType))
		{
			if (this.audioSources[1].isPlaying && this.audioSources[1].clip == this.dicAudioClip[SoundeType])
			{
				this.audioSources[1].Stop();
				this.audioSources[1].clip = null;
			}
			if (this.audioSources[2].isPlaying && this.audioSources[2].clip == this.dicAudioClip[SoundeType])
			{
				this.audioSources[2].Stop();
				this.audioSources[2].clip = null;
			}
		}
	}

	internal void PlayBgMusicForKey<T>(T BgmType, bool fromAssetBundle = false)
	{
		string key = BgmType.ToString();
		if (this.dicAudioSource.ContainsKey(key))
		{
			this.PlayBgMusicForKey(this.dicAudioSource[key], fromAssetBundle);
		}
	}

	/// <summary>
	/// Does the same as StopVoice(string).
	/// </summary>
	public void StopEffectForName(string soundName)
	{
		if (dicAudioClip.ContainsKey(soundName))
		{
			if (this.audioSources[1].isPlaying && this.audioSources[1].clip == this.dicAudioClip[soundName])
			{
				this.audioSources[1].Stop();
				this.audioSources[1].clip = null;
			}
			if (this.audioSources[2].isPlaying && this.audioSources[2].clip == this.dicAudioClip[soundName])
			{
				this.audioSources[2].Stop();
				this.audioSources[2].clip = null;
			}
		}
	}

	public void StopAllVoice()
	{
		this.audioSources[1].Stop();
		this.audioSources[1].clip = null;
		this.audioSources[1].loop = false;
		this.audioSources[2].Stop();
		this.audioSources[2].clip = null;
		this.audioSources[2].loop = false;
	}

	/// <summary>
	/// Example: two looping voices give a count of 2; the first call lowers it to 1 and stops
	/// nothing, the second reaches 0 and stops every looping channel. A call at 0 goes to -1, stops
	/// loops and is clamped back to 0.
	/// </summary>
	public void StopVoiceLoop()
	{
		playeffectNum--;
		if (playeffectNum <= 0)
		{
			if (this.audioSources[1].loop)
			{
				this.audioSources[1].Stop();
				this.audioSources[1].clip = null;
				this.audioSources[1].loop = false;
			}
			if (this.audioSources[2].loop)
			{
				this.audioSources[2].Stop();
				this.audioSources[2].clip = null;
				this.audioSources[2].loop = false;
			}
			playeffectNum = 0;
		}
	}

	public void StopLoopVoice()
	{
		playeffectNum--;
		if (playeffectNum <= 0)
		{
			if (this.audioSources[1].loop)
			{
				this.audioSources[1].Stop();
				this.audioSources[1].clip = null;
				this.audioSources[1].loop = false;
			}
			if (this.audioSources[2].loop)
			{
				this.audioSources[2].Stop();
				this.audioSources[2].clip = null;
				this.audioSources[2].loop = false;
			}
			playeffectNum = 0;
		}
	}

	/// <summary>
	/// Swaps the music clip on channel 0 while keeping its state: Play restarts from the start,
	/// then the source stays playing if it was playing, otherwise it is left paused at the start
	/// for UnPauseBgMusic. The same clip, an empty name or an unknown name changes nothing.
	/// </summary>
	public void PlaySoundEffectForName(string soundName)
	{
		if (!string.IsNullOrEmpty(soundName))
		{
			if (dicAudioClip.ContainsKey(soundName))
			{
				if (this.audioSources[0].clip != this.dicAudioClip[soundName])
				{
					bool wasPlaying = audioSources[0].isPlaying;
					int soundState = PlayerPrefs.GetInt(SoundConfig.BgmKey, 0);
					this.audioSources[0].clip = this.dicAudioClip[soundName];
					this.audioSources[0].loop = true;
					this.audioSources[0].mute = soundState != 0;
					this.audioSources[0].Play();
					if (wasPlaying)
					{
						this.audioSources[0].UnPause();
					}
					else
					{
						this.audioSources[0].Pause();
					}
				}
				else
				{
					return;
				}
			}
		}
	}

	/// <summary>
	/// Does the same as PlaySoundEffectForName.
	/// </summary>
	public void ChangeBgmClip(string soundName)
	{
		if (!string.IsNullOrEmpty(soundName))
		{
			if (dicAudioClip.ContainsKey(soundName))
			{
				if (this.audioSources[0].clip != this.dicAudioClip[soundName])
				{
					bool wasPlaying = audioSources[0].isPlaying;
					int soundState = PlayerPrefs.GetInt(SoundConfig.BgmKey, 0);
					this.audioSources[0].clip = this.dicAudioClip[soundName];
					this.audioSources[0].loop = true;
					this.audioSources[0].mute = soundState != 0;
					this.audioSources[0].Play();
					if (wasPlaying)
					{
						this.audioSources[0].UnPause();
					}
					else
					{
						this.audioSources[0].Pause();
					}
				}
				else
				{
					return;
				}
			}
		}
	}

	public void PlayVoiceForKey<T>(T SoundeType)
	{
		string key = SoundeType.ToString();
		if (this.dicAudioSource.ContainsKey(key))
		{
			this.PlayVoiceForName(this.dicAudioSource[key]);
		}
	}

	/// <summary>
	/// Does the same as PlayEffectForName.
	/// </summary>
	public void PlayEffect(string soundName)
	{
		int soundState = PlayerPrefs.GetInt(SoundConfig.SeKey, 0);
		if (soundState == 0)
		{
			if (dicAudioClip.ContainsKey(soundName))
			{
				if (!this.audioSources[1].isPlaying)
				{
					this.audioSources[1].clip = this.dicAudioClip[soundName];
					this.audioSources[1].loop = false;
					this.audioSources[1].mute = soundState > 0;
					this.audioSources[1].Play();
				}
				else
				{
					this.audioSources[2].clip = this.dicAudioClip[soundName];
					this.audioSources[2].loop = false;
					this.audioSources[2].mute = soundState > 0;
					this.audioSources[2].Play();
				}
			}
			else
			{
				Debug.LogError("soundName : " + soundName + " is not exist !!!");
			}
		}
	}

	public bool IsBgmPlaying()
	{
		return this.audioSources[0].isPlaying;
	}

	/// <summary>
	/// Does the same as UnloadAudio.
	/// </summary>
	public void StopAll()
	{
		StopAllVoice();
		StopBgMusic();
		StopVoiceLoop();
	}

	public void PlayEffect<T>(T SoundeType)
	{
		string key = SoundeType.ToString();
		if (this.dicAudioSource.ContainsKey(key))
		{
			this.PlayEffect(this.dicAudioSource[key]);
		}
	}

	/// <summary>
	/// Does the same as PlayVoiceForName: loops on channel 1 when idle, else on channel 2, and adds
	/// one to playeffectNum.
	/// </summary>
	public void PlayVoiceLoop(string soundName)
	{
		int soundState = PlayerPrefs.GetInt(SoundConfig.SeKey, 0);
		if (soundState == 0)
		{
			if (dicAudioClip.ContainsKey(soundName))
			{
				if (!this.audioSources[1].isPlaying)
				{
					this.audioSources[1].clip = this.dicAudioClip[soundName];
					this.audioSources[1].loop = true;
					this.audioSources[1].mute = soundState > 0;
					this.audioSources[1].Play();
					playeffectNum++;
				}
				else
				{
					this.audioSources[2].clip = this.dicAudioClip[soundName];
					this.audioSources[2].loop = true;
					this.audioSources[2].mute = soundState > 0;
					this.audioSources[2].Play();
					playeffectNum++;
				}
			}
			else
			{
				Debug.LogError("soundName : " + soundName + " is not exist !!!");
			}
		}
	}
}

using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Audio player.
/// </summary>
[RequireComponent(typeof(AudioListener))]
[ExecuteInEditMode()]
[Serializable]
public class AudioPlayer : MonoBehaviour {
	/// <summary>
	/// Audio set.
	/// </summary>
	[Serializable]
	public sealed class AudioSet {
		public AudioClip clip;
		public float volume = 1;
		public float pitch = 1;
		public AudioRolloffMode mode = AudioRolloffMode.Linear;
		public bool loop = false;
		public bool playOnAwake = false;
	}

	private const int MaxLastSoundCount = 5; /// The last sound count.

	public static AudioPlayer instance = null; /// The instance.
	public List<AudioSet> sounds;
	public List<AudioSet> musics;
	
	private List<string> soundNames;
	private List<string> musicNames;
	private AudioSource[] soundSrcs;
	private AudioSource[] musicSrcs;
	private int curMusicId = -1;
	private bool soundOn = true;
	private bool musicOn = true;
	private List<int> lastPlayedSounds = new List<int>(); // last played sounds
	
	/// <summary>
	/// Awake this instance.
	/// </summary>
	void Awake() {
		enabled = false;

		instance = this;
		soundOn = true;
		musicOn = true;

		if (null == soundSrcs || null == musicSrcs) {
			init();
		}
		
		if (null != sounds && null == soundSrcs) {
			soundSrcs = new AudioSource[sounds.Count];
			Transform child = transform.Find("Sound");
			if (null != child) {
				for (int i = sounds.Count - 1; i >= 0; i--) {
					if (null != sounds[i].clip) {
						soundSrcs[i] = child.Find(sounds[i].clip.name).GetComponent<AudioSource>();
					}
				}
			}
		}

		if (null != musics && null == musicSrcs) {
			musicSrcs = new AudioSource[musics.Count];
			Transform child = transform.Find("Music");
			if (null != child) {
				for (int i = musics.Count - 1; i >= 0; i--) {
					if (null != musics[i].clip) {
						musicSrcs[i] = child.Find(musics[i].clip.name).GetComponent<AudioSource>();
					}
				}
			}
		}
	}

	/// <summary>
	/// Init this instance.
	/// </summary>
	private void init() {
		Transform me = transform;

		// destory all child audio source
		for (int i = me.childCount - 1; i >= 0; i--) {
			Destroy(me.GetChild(i).gameObject);
		}

		Transform soundTrans = (new GameObject("Sound")).transform;
		soundTrans.parent = me;
		GameObject go = null;
		AudioSource src = null;
		AudioSet audioSet = null;
		
		if (null != sounds) {
			soundSrcs = new AudioSource[sounds.Count];

			for (int i = sounds.Count - 1; i >= 0; i--) {
				audioSet = sounds[i];
				
				if (null != audioSet.clip) {
					go = new GameObject(audioSet.clip.name);
					go.transform.parent = soundTrans;
					src = go.AddComponent<AudioSource>();
					src.clip = audioSet.clip;
					src.volume = audioSet.volume;
					src.pitch = audioSet.pitch;
					src.playOnAwake = audioSet.playOnAwake;
					src.loop = audioSet.loop;
					src.rolloffMode = audioSet.mode;
					soundSrcs[i] = src;
				}
			}
		}

		soundTrans = (new GameObject("Music")).transform;
		soundTrans.parent = me;
		
		if (null != musics) {
			musicSrcs = new AudioSource[musics.Count];

			for (int i = musics.Count - 1; i >= 0; i--) {
				audioSet = musics[i];

				if (null != audioSet.clip) {
					go = new GameObject(audioSet.clip.name);
					go.transform.parent = soundTrans;
					src = go.AddComponent<AudioSource>();
					src.clip = audioSet.clip;
					src.volume = audioSet.volume;
					src.pitch = audioSet.pitch;
					src.playOnAwake = audioSet.playOnAwake;
					src.loop = audioSet.loop;
					src.rolloffMode = audioSet.mode;
					musicSrcs[i] = src;
				}
			}
		}

		soundNames = new List<string>();
		musicNames = new List<string>();
		
		if (null == sounds || null == musics) {
			return;
		}

		int length = sounds.Count;
		
		for (int i = 0; i < length; i++) {
			soundNames.Add(null != sounds[i].clip ? sounds[i].clip.name : null);
		}

		length = musics.Count;
		
		for (int i = 0; i < length; i++) {
			musicNames.Add(null != musics[i].clip ? musics[i].clip.name : null);
		}
	}

	#region  Functions for control

	/// <summary>
	/// Plaies the sound.
	/// </summary>
	/// <param name='soundId'>
	/// Sound identifier.
	/// </param>
	public void playSound(int soundId) {
		if (!soundOn) {
			return;
		}
		
		AudioSource src = null;
		
		if (soundId >= 0 && soundId < soundSrcs.Length) {
			src = soundSrcs[soundId];
			if (null != src) {
				// store played sounds for stop when resume
				if (lastPlayedSounds.Count + 1 > MaxLastSoundCount) {
					lastPlayedSounds.RemoveAt(0);
				}
				
				lastPlayedSounds.Add(soundId);

				if (src.isPlaying) {
					if (!src.loop) {
						src.Stop();
						src.Play();
					}
				} else {
					src.Play();
				}
			}
		}
	}
	
	/// <summary>
	/// Plaies the sound.
	/// </summary>
	/// <param name='soundName'>
	/// Sound name.
	/// </param>
	public void playSound(string soundName) {
		if (!soundOn) {
			return;
		}
		
		playSound(soundNames.IndexOf(soundName));
	}
	
	/// <summary>
	/// Plaies the music.
	/// </summary>
	/// <param name='musicId'>
	/// Music identifier.
	/// </param>
	public void playMusic(int musicId) {
		if (!musicOn) {
			if (musicId >= 0) {
				curMusicId = musicId;
			}
			return;
		}

		AudioSource src = null;

		if (musicId >= 0 && musicId < musicSrcs.Length) {
			// stop last music
			if (curMusicId >= 0 && curMusicId < musicSrcs.Length) {
				src = musicSrcs[curMusicId];
				if (null != src) {
					if (curMusicId == musicId) {
						if (!src.isPlaying) {
							src.Play();
						}
						return;
					} else {
						src.Stop();
					}
				}
			}

			// play new music
			src = musicSrcs[musicId];
			if (null != src) {
				src.Play();
			}
			
			curMusicId = musicId;
		}
	}
	
	/// <summary>
	/// Plaies the music.
	/// </summary>
	/// <param name='musicName'>
	/// Music name.
	/// </param>
	public void playMusic(string musicName) {
		if (!musicOn) {
			int index = -1;
			if ((index = musicNames.IndexOf(musicName)) >= 0) {
				curMusicId = index;
			}
			return;
		}
		
		playMusic(musicNames.IndexOf(musicName));
	}

	/// <summary>
	/// pauses the music.
	/// </summary>
	/// <param name='musicId'>
	/// Music identifier.
	/// </param>
	public void pauseMusic(int musicId) {
		AudioSource src = null;
		
		if (musicId >= 0 && musicId < musicSrcs.Length) {
			src = musicSrcs[musicId];
			if (null != src) {
				src.Pause();
			}
		}
	}
	
	/// <summary>
	/// Pauses the music.
	/// </summary>
	/// <param name='musicName'>
	/// Music name.
	/// </param>
	public void pauseMusic(string musicName) {
		pauseMusic(musicNames.IndexOf(musicName));
	}

	/// <summary>
	/// pauses the music.
	/// </summary>
	public void pauseMusic() {
		if (curMusicId >= 0) {
			pauseMusic(curMusicId);
		}
	}

	/// <summary>
	/// Resumes the music.
	/// </summary>
	public void resumeMusic() {
		if (curMusicId >= 0) {
			playMusic(curMusicId);
		}
	}

	/// <summary>
	/// Stops the music.
	/// </summary>
	/// <param name='musicId'>
	/// Music identifier.
	/// </param>
	public void stopMusic(int musicId) {
		AudioSource src = null;
		
		if (musicId >= 0 && musicId < musicSrcs.Length) {
			src = musicSrcs[musicId];
			if (null != src) {
				src.Stop();
			}
		}
	}
	
	/// <summary>
	/// Stops the music.
	/// </summary>
	/// <param name='musicName'>
	/// Music name.
	/// </param>
	public void stopMusic(string musicName) {
		stopMusic(musicNames.IndexOf(musicName));
	}

	/// <summary>
	/// Stops the sound.
	/// </summary>
	/// <param name='soundId'>
	/// Sound identifier.
	/// </param>
	public void stopSound(int soundId) {
		AudioSource src = null;
		
		if (soundId >= 0 && soundId < soundSrcs.Length) {
			src = soundSrcs[soundId];
			if (null != src) {
				src.Stop();
			}	
		}
	}
	
	/// <summary>
	/// Stops the sound.
	/// </summary>
	/// <param name='soundName'>
	/// Sound name.
	/// </param>
	public void stopSound(string soundName) {
		stopSound(soundNames.IndexOf(soundName));
	}

	/// <summary>
	/// Destroies the music.
	/// </summary>
	/// <param name='musicId'>
	/// Music identifier.
	/// </param>
	public void destroyMusic(int musicId) {
		AudioSource src = null;
		
		if (musicId >= 0 && musicId < musicSrcs.Length) {
			src = musicSrcs[musicId];
			if (null != src) {
				if (src.isPlaying) {
					src.Stop();
					curMusicId = -1;
				}

				musicSrcs[musicId] = null;
				musics[musicId].clip = null;

				Destroy(src.gameObject);
			}	
		}
	}
	
	/// <summary>
	/// Destroies the music.
	/// </summary>
	/// <param name='musicName'>
	/// Music name.
	/// </param>
	public void destroyMusic(string musicName) {
		destroyMusic(musicNames.IndexOf(musicName));
	}

	/// <summary>
	/// Destroies the sound.
	/// </summary>
	/// <param name='soundId'>
	/// Sound identifier.
	/// </param>
	public void destroySound(int soundId) {
		AudioSource src = null;
		
		if (soundId >= 0 && soundId < soundSrcs.Length) {
			src = soundSrcs[soundId];
			if (null != src) {
				if (src.isPlaying) {
					src.Stop();
				}

				soundSrcs[soundId] = null;
				sounds[soundId].clip = null;

				Destroy(src.gameObject);
			}	
		}
	}
	
	/// <summary>
	/// Destroies the sound.
	/// </summary>
	/// <param name='soundName'>
	/// Sound name.
	/// </param>
	public void destroySound(string soundName) {
		destroySound(soundNames.IndexOf(soundName));
	}

	/// <summary>
	/// Sets the volume of the sound.
	/// </summary>
	/// <param name='volume'>
	/// Volume.
	/// </param>
	public void setSoundVolume(float volume) {
		AudioSource src = null;

		for (int i = soundSrcs.Length - 1; i >= 0; i--) {
			src = soundSrcs[i];
			if (null != src) {
				src.volume = sounds[i].volume * volume;
			}
		}
	}

	/// <summary>
	/// Sets the volume of the music.
	/// </summary>
	/// <param name='volume'>
	/// Volume.
	/// </param>
	public void setMusicVolume(float volume) {
		AudioSource src = null;

		for (int i = musicSrcs.Length - 1; i >= 0; i--) {
			src = musicSrcs[i];
			if (null != src) {
				src.volume = musics[i].volume * volume;
			}
		}
	}

	/// <summary>
	/// Updates the state of the audio.
	/// </summary>
	/// <param name="turnOn">If set to <c>true</c> turn on.</param>
	public void updateAudioState(bool turnOn) {
		updateSoundState(turnOn);
		updateMusicState(turnOn);
	}

	/// <summary>
	/// Updates the state of the sound.
	/// </summary>
	/// <param name="turnOn">If set to <c>true</c> turn on.</param>
	public void updateSoundState(bool turnOn) {
		soundOn = turnOn;

		if (!turnOn) {
			stopLastSounds();
		}
	}

	/// <summary>
	/// Updates the state of the music.
	/// </summary>
	/// <param name="turnOn">If set to <c>true</c> turn on.</param>
	public void updateMusicState(bool turnOn) {
		musicOn = turnOn;

		if (turnOn) {
			playMusic(curMusicId);
		} else {
			pauseMusic(curMusicId);
		}
	}

	/// <summary>
	/// Stops the last sounds.
	/// </summary>
	public void stopLastSounds() {
		for (int i = lastPlayedSounds.Count - 1; i >= 0; i--) {
			stopSound(lastPlayedSounds[i]);
		}
		
		lastPlayedSounds.Clear();
	}
	
	#endregion
}

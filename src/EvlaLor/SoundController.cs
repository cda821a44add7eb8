/*
 * Plays audio through three sources: uiSource for the button click, efxSource for named effects
 * and musicSource for the looping main song or a playlist of OST clips. Mute and volume come from
 * Main's GlobalSettings. SwitchMusic fades the music to zero with volumeTween, stops it, restores
 * the configured volume and starts the requested music. Update steps the tween and, when an OST
 * clip ends, plays the next track and saves its index in LocalStorage.
 */
using System.Collections;
using UnityEngine;

namespace EvlaLor
{
    public class SoundController : MonoBehaviour
    {
        public static SoundController Instance;

        public AudioListener globalAudioListener;
        public AudioSource efxSource;
        public AudioSource musicSource;
        public AudioSource uiSource;
        public AudioClip[] soundFx;
        public AudioClip[] OST;

        public AudioClip mainSong;
        public AudioClip buttonClick;

        public FloatTween volumeTween = new FloatTween();

        private Main mainRef;
        int currentTrack; //id

        void Awake()
        {
            // The first controller stays, as Main on the same object does; a later copy is destroyed.
            if (Instance == null)
                Instance = this;
            else if (Instance != this)
                Destroy(gameObject);
        }

        // Use this for initialization
        void Start()
        {
            // The tween reports each new value here, which becomes musicSource.volume; it advances
            // only through the Loop call in Update.
            volumeTween.OnChange += OnChangeVolumeTween;
            AdjustMusicAndSound();

            // The index stored by Update is read back so PlayOST starts from the last track
            // reached.
            currentTrack = Main.Instance.LocalStorage.currentOstTrack;
        }

        void OnChangeVolumeTween(float currentValue)
        {
            musicSource.volume = currentValue;
        }

        public void AdjustMusicAndSound()
        {
            MuteMusic(!Main.Instance.GlobalSettings.musicValue);
            MuteSounds(!Main.Instance.GlobalSettings.soundValue);

            VolumeMusic(Main.Instance.GlobalSettings.musicVolume);
            VolumeSounds(Main.Instance.GlobalSettings.soundVolume);
        }

        public void MuteSounds(bool isMute)
        {
            uiSource.mute = isMute;
            efxSource.mute = isMute;
        }

        public void VolumeSounds(float vol)
        {
            uiSource.volume = vol;
            efxSource.volume = vol;
        }

        public void VolumeMusic(float vol)
        {
            musicSource.volume = vol;
        }

        public void MuteMusic(bool isMute)
        {
            musicSource.mute = isMute;
        }

        public void PlayButtonSound()
        {
            uiSource.clip = buttonClick;
            uiSource.Play();
        }

        public void PlaySoundFX(string name)
        {
            // Only the first clip whose name matches is played; a name with no match plays nothing
            // and logs nothing, as the warning is written only when an exception is thrown, for
            // example by a null entry in soundFx.
            try
            {
                for (int i = 0; i < soundFx.Length; ++i)
                {
                    if (soundFx[i].name.Equals(name))
                    {
                        efxSource.clip = soundFx[i];
                        efxSource.Play();
                        break;
                    }
                }
               
            }
            catch (System.Exception)
            {
                Debug.LogWarning("Missing a sound effect file: " + name + "!");
            }
        }

        public void FadeOut()
        {
            volumeTween.Tween(
                musicSource.volume,
                0f,
                2f,
                AnimationCurve.EaseInOut(0f, 0f, 1f, 1f));
        }

        public IEnumerator SwitchMusic(string type)
        {
            FadeOut();

            while (volumeTween.tweening)
                yield return null;
            
            musicSource.Stop();
            // Stop and the new Play run in the same step, so Update never sees the stopped OST
            // clip; a type other than "main" or "ost" leaves the source stopped, and if its clip
            // was an OST track the next Update moves on to the following one.
            VolumeMusic(Main.Instance.GlobalSettings.musicVolume);

            if (type == "main")
                PlayMainTrack();
            else if (type == "ost")    
                PlayOST();
        }

        public void PlayMainTrack()
        {
            musicSource.clip = mainSong;
            musicSource.loop = true;
            musicSource.Play();
        }

        public void PlayOST()
        {
            musicSource.loop = false;
            musicSource.clip = OST[currentTrack];
            musicSource.Play();
        }

        void Update()
        {
            volumeTween.Loop();

            if (musicSource.clip == null)
                return;
            
            // The main song loops and is never advanced; any other clip is treated as a playlist
            // entry.
            if (musicSource.clip.name.Equals(mainSong.name))
                return;

            if (!musicSource.isPlaying)
            {
                // With three OST clips, index 2 moves to 3, which wraps to 0.
                currentTrack++;

                if (currentTrack >= OST.Length)
                {
                   currentTrack = 0;
                }

                musicSource.clip = OST[currentTrack];
                musicSource.Play();
                Main.Instance.LocalStorage.currentOstTrack = currentTrack;
            }
        }
    }
}

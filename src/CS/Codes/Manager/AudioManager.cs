/*
 * A sound manager that lives as one persistent GameObject, created on the first GetInstance call
 * and kept across scene loads. Play keeps one AudioSource per integer layer, each created on first
 * use as a child object, and caches clips by name after loading them from Resources. The stop,
 * query and volume methods act only on sources created that way. OnDestroy empties both caches and
 * clears the instance, so the next GetInstance builds a new object.
 */
using System.Collections.Generic;
using UnityEngine;

namespace CS.Codes.Manager
{
	public class AudioManager : MonoBehaviour
	{
		/// <summary>
		/// Layer numbers are only dictionary keys for audio sources; Play takes any int, and each
		/// layer holds one sound at a time.
		/// </summary>
		public const int LAYER_BACKGROUD = 1;
		public const int LAYER_WEAPON = 10;
		public const int LAYER_AMMO = 11;
		public const int LAYER_DEATH = 12;
		public const int LAYER_BIT = 13;
		public const int LAYER_GHOST_DEATH = 14;
		public const int LAYER_JUREN_DEATH = 15;
		public const int LAYER_HEART_BEAT_SLOW = 16;
		public const int LAYER_HEART_BEAT_FAST = 17;
		public const int LAYER_ROLL_MONEY = 18;
		public const int LAYER_SOUND_EFFECT = 19;
		//=================================
		private static AudioManager _inst = null;
		private Dictionary<int, AudioSource> dictAudioSource = new Dictionary<int, AudioSource>();
		private Dictionary<string, AudioClip> dictAudioClip = new Dictionary<string, AudioClip>();
		//=================================
		public AudioManager()
		{

		}
		
		void Awake()
		{
		}
		public static AudioManager GetInstance()
		{
			if (_inst == null)
			{
				GameObject go = new GameObject("_AudioManager");
				_inst = go.AddComponent<AudioManager>();
				DontDestroyOnLoad(go);
			}
			return _inst;
		}

		void OnDestroy()
		{
			dictAudioSource.Clear();
			dictAudioClip.Clear();
			_inst = null;
		}

		void Update()
		{

		}

		public void PlayOnce(string audioName)
		{
			// Loads from the "audio/" folder on every call without the clip cache and plays a
			// one-shot at the main camera's position, with no layer involved.
			AudioSource.PlayClipAtPoint((AudioClip)Resources.Load("audio/" + audioName), Camera.main.transform.position);
		}
		
		public void Play(int layer, string audioName, bool loop)
		{
			if(string.IsNullOrEmpty(audioName))
			{
				return;
			}
			
			if (!dictAudioClip.ContainsKey(audioName))
			{
				dictAudioClip[audioName] = (AudioClip)Resources.Load("Audio/" + audioName);
			}
			
			if (!dictAudioSource.ContainsKey(layer))
			{
				GameObject go = new GameObject("AudioSource_" + layer);
				DontDestroyOnLoad(go);
				dictAudioSource[layer] = go.AddComponent<AudioSource>();
				go.transform.parent = gameObject.transform;
			}
			
			// Asking again for the clip that is already playing on a layer leaves it running
			// instead of restarting it.
			if (dictAudioSource[layer].clip == dictAudioClip[audioName] && dictAudioSource[layer].isPlaying)
			{
				return;
			}
			
			// Any other request stops what the layer was playing and replaces it, so two sounds on
			// the same layer cannot overlap.
			dictAudioSource[layer].gameObject.transform.position = Camera.main.transform.position;
			dictAudioSource[layer].Stop();
			dictAudioSource[layer].clip = dictAudioClip[audioName];
			dictAudioSource[layer].loop = loop;
			dictAudioSource[layer].Play();
		}
		
		/// <summary>
		/// Returns true if any layer is playing this clip; a name never passed to Play is not in
		/// the cache and gives false.
		/// </summary>
		public bool IsPlay(string audioName)
		{
			foreach (AudioSource src in dictAudioSource.Values)
			{
				if (src.isPlaying && dictAudioClip.ContainsKey(audioName) && dictAudioClip[audioName] == src.clip)
				{
					return true;
				}
			}
			return false;
		}
		
		public void StopAll()
		{
			foreach (AudioSource src in dictAudioSource.Values)
			{
				src.Stop();
			}
		}
		
		/// <summary>
		/// Changes only sources that already exist; a layer created later starts at the AudioSource
		/// default volume of 1.
		/// </summary>
		public void SetAllSound(float volume)
		{
			foreach (AudioSource src in dictAudioSource.Values)
			{
				src.volume = volume;
			}
		}
		
		public void Stop(int layer)
		{
			if (dictAudioSource.ContainsKey(layer))
			{
				dictAudioSource[layer].Stop();
			}
		}
		
		/// <summary>
		/// Stops the layer only if its current clip is the named one, so a layer whose sound has
		/// since been replaced keeps playing.
		/// </summary>
		public void Stop(int layer, string audioName)
		{
			if (!dictAudioSource.ContainsKey(layer))
			{
				return;
			}
			
			if (dictAudioClip.ContainsKey(audioName) && dictAudioSource[layer].clip == dictAudioClip[audioName])
			{
				dictAudioSource[layer].Stop();
			}
		}
	}
}

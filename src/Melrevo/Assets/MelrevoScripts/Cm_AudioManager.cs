using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Classe singleton che gestisce gli effetti sonori.
/// </summary>
public class CM_AudioManager
{   
	/// <summary>
	/// Gruppi audio disponibili.
	/// </summary>
	public enum AudioGroups
	{
		GROUP_NONE = -1,
		GROUP_SMELLSTRONG = 0,		//	random, quando l'odore molto e' attivo e tocco con il mouse
		GROUP_SMELLWEAK	,			//	random, quando l'odore poco e' attivo e tocco con il mouse 
		GROUP_SMELLFAST ,			//	random, quando l'odore molto fast e' attivo e tocco con il mouse
		GROUP_VACUUM	,			//	random, quando lo slider vacuum si incolla al mouse
		GROUP_MOUSE_SQUIT,			//	random, quando il topo e' raggiunto da MORE_SMELLWEAK
		GROUP_MOUSE_WALK_STEP,		//	random, quando il mouse si muove
		GROUP_MOUSE_RUN_STEP,		//	random, quando il mouse corre
		GROUP_RAT_WALK_STEP,		//	random, quando il topo si muove
		GROUP_RAT_RUN_STEP,			//	random, quando il topo corre
		GROUP_DOG_BARK				//	random, quando il cane ti adocchia
	}
	
	/// <summary>
	/// Preferenze audio.
	/// </summary>
	public enum AudioPrefs
	{
		AUDIO_NONE = 0,
		AUDIO_ON,
		AUDIO_OFF
	}
	
	#region Variabili membro private
	
	/// <summary>
	/// Il flag che indica se ci sono effetti sonori o meno.
	/// </summary>
	private bool m_bAudioEnabled;
	
	/// <summary>
	/// Il volume a cui devono essere riprodotti gli effetti sonori.
	/// </summary>
	private float m_fSoundFxVolume = 1.0f;
	
	/// <summary>
	/// L'array dei SFX disponibili.
	/// </summary>
	private Dictionary<CM_Utils.SFXId, AudioClip> m_dictAudioClips = new Dictionary<CM_Utils.SFXId, AudioClip>();		   
		   
	/// <summary>
	/// Il dizionario che mappa le varie audio group IDs con le sample IDs che messe in pasto a PlaySoundAtRandomPointFromGroup restituisceranno un random.
	/// </summary>
	private Dictionary<AudioGroups, CM_Utils.SFXId[]> m_dictRandomAudioGroups = new Dictionary<AudioGroups, CM_Utils.SFXId[]> ();
	
	#endregion
	
	#region Variabili membro private statiche
	
   private static CM_Utils.SFXId[] m_svRandom_Strong_DrawingSounds = 
   {
        CM_Utils.SFXId.SFX_DRAWING_SMELLSTRONG_TOUCH_VAR0,
        CM_Utils.SFXId.SFX_DRAWING_SMELLSTRONG_TOUCH_VAR1,
        CM_Utils.SFXId.SFX_DRAWING_SMELLSTRONG_TOUCH_VAR2,
        CM_Utils.SFXId.SFX_DRAWING_SMELLSTRONG_TOUCH_VAR3,
        CM_Utils.SFXId.SFX_DRAWING_SMELLSTRONG_TOUCH_VAR4
    };
	
    static CM_Utils.SFXId[] m_svRandom_Weak_DrawingSounds = 
   {
		CM_Utils.SFXId.SFX_DRAWING_SMELLWEAK_TOUCH_VAR0,
		CM_Utils.SFXId.SFX_DRAWING_SMELLWEAK_TOUCH_VAR1,
		CM_Utils.SFXId.SFX_DRAWING_SMELLWEAK_TOUCH_VAR2,
		CM_Utils.SFXId.SFX_DRAWING_SMELLWEAK_TOUCH_VAR3,
		CM_Utils.SFXId.SFX_DRAWING_SMELLWEAK_TOUCH_VAR4
	};
	
	static CM_Utils.SFXId[] m_svRandom_Fast_DrawingSounds = 
   {
	    CM_Utils.SFXId.SFX_DRAWING_SMELLFAST_TOUCH_VAR0,
	    CM_Utils.SFXId.SFX_DRAWING_SMELLFAST_TOUCH_VAR1,
	    CM_Utils.SFXId.SFX_DRAWING_SMELLFAST_TOUCH_VAR2,
	    CM_Utils.SFXId.SFX_DRAWING_SMELLFAST_TOUCH_VAR3,
	    CM_Utils.SFXId.SFX_DRAWING_SMELLFAST_TOUCH_VAR4
	};
    
	static CM_Utils.SFXId[] m_svRandom_VacuumSounds = 
   {
	    CM_Utils.SFXId.SFX_VACUUM_VAR0,
	    CM_Utils.SFXId.SFX_VACUUM_VAR1,
	    CM_Utils.SFXId.SFX_VACUUM_VAR2,
	    CM_Utils.SFXId.SFX_VACUUM_VAR3,
	    CM_Utils.SFXId.SFX_VACUUM_VAR4
	};    
	
	static CM_Utils.SFXId[] m_svRandom_Mouse_Squit = 
   {
	    CM_Utils.SFXId.SFX_MOUSE_SQUIT_VAR0,
	    CM_Utils.SFXId.SFX_MOUSE_SQUIT_VAR1,
	    CM_Utils.SFXId.SFX_MOUSE_SQUIT_VAR2,
	    CM_Utils.SFXId.SFX_MOUSE_SQUIT_VAR3,
	    CM_Utils.SFXId.SFX_MOUSE_SQUIT_VAR4
	};
	
	static CM_Utils.SFXId[] m_svRandom_Mouse_Walk_Step = 
   {
	    CM_Utils.SFXId.SFX_MOUSE_WALK_STEP_VAR0,
	    CM_Utils.SFXId.SFX_MOUSE_WALK_STEP_VAR1,
	    CM_Utils.SFXId.SFX_MOUSE_WALK_STEP_VAR2,
	    CM_Utils.SFXId.SFX_MOUSE_WALK_STEP_VAR3,
	    CM_Utils.SFXId.SFX_MOUSE_WALK_STEP_VAR4
	};
	
	static CM_Utils.SFXId[] m_svRandom_Mouse_Run_Step = 
   {
	    CM_Utils.SFXId.SFX_MOUSE_RUN_STEP_VAR0,
	    CM_Utils.SFXId.SFX_MOUSE_RUN_STEP_VAR1,
	    CM_Utils.SFXId.SFX_MOUSE_RUN_STEP_VAR2,
	    CM_Utils.SFXId.SFX_MOUSE_RUN_STEP_VAR3,
	    CM_Utils.SFXId.SFX_MOUSE_RUN_STEP_VAR4
	};
	
	static CM_Utils.SFXId[] m_svRandom_Rat_Walk_Step = 
   {
	    CM_Utils.SFXId.SFX_RAT_WALK_STEP_VAR0,
	    CM_Utils.SFXId.SFX_RAT_WALK_STEP_VAR1,
	    CM_Utils.SFXId.SFX_RAT_WALK_STEP_VAR2,
	    CM_Utils.SFXId.SFX_RAT_WALK_STEP_VAR3,
	    CM_Utils.SFXId.SFX_RAT_WALK_STEP_VAR4
	};
	
	static CM_Utils.SFXId[] m_svRandom_Rat_Run_Step = 
   {
	    CM_Utils.SFXId.SFX_RAT_RUN_STEP_VAR0,
	    CM_Utils.SFXId.SFX_RAT_RUN_STEP_VAR1,
	    CM_Utils.SFXId.SFX_RAT_RUN_STEP_VAR2,
	    CM_Utils.SFXId.SFX_RAT_RUN_STEP_VAR3,
	    CM_Utils.SFXId.SFX_RAT_RUN_STEP_VAR4
	};
	
	/// <summary>
	/// This group has only three variants. The random pick follows each array's length.
	/// </summary>
	static CM_Utils.SFXId[] m_svRandom_Dog_Bark = 
   {
	    CM_Utils.SFXId.SFX_DOG_BARK_VAR0,
	    CM_Utils.SFXId.SFX_DOG_BARK_VAR1,
	    CM_Utils.SFXId.SFX_DOG_BARK_VAR2
	};	
	
	private static CM_AudioManager m_rSingleton = null;
	
	#endregion
	
	#region Accessor e Mutator
	
	/// <summary>
	/// Mutator per usare uno scaling di SoundFX generale rispetto a quello di un specifico effetto sonoro.
	/// </summary>
	public float SoundFXVolume
	{
		get {return m_fSoundFxVolume; }
		// Multiplies the volume passed to PlaySoundAtPoint.
		set {	m_fSoundFxVolume = value; }
	}
	
	/// <summary>
	/// Metodo per vedere se l'audio e fare pressare il pulsante SoundOff.
	/// </summary>
	public bool NoRinger
	{
		get
		{
			bool bRes = false;
			
			
			// In debug builds, or when the plugin is absent, the ringer mode is ignored and audio
			// is never forced off.
			if ( CM_SPenPlugin.Instance() != null && !Debug.isDebugBuild ) {
				bRes = !CM_SPenPlugin.Instance().isRingerModeNormal;
			}

			return bRes;
		}
	}
	
	/// <summary>
	/// Accessor e mutator per avere lo stato dell'audio.
	/// </summary>
	public bool AudioEnabled
	{
		get {return m_bAudioEnabled; }
		set {	
			// The flag can be true only while the ringer is in normal mode. AudioListener.volume
			// is global, so this mutes or unmutes every source.
			m_bAudioEnabled = !NoRinger && value;
			AudioListener.volume = (m_bAudioEnabled ? 1.0f : 0.0f);
		}
	}
	
	/// <summary>
	/// Porta di accesso al singleton.
	/// </summary>
	public static CM_AudioManager Instance
	{
		get
		{
			// Created lazily on first access, and that first access loads every clip.
			if (m_rSingleton == null)
			{
				// Istanzio il singleton.
				m_rSingleton = new CM_AudioManager();
			}
			
			return m_rSingleton;
		}
	}
	#endregion
	
	#region Metodi pubblici
	
	/// <summary>
	/// Metodo che inverte lo stato dell'audio per quanto riguarda gli effetti sonori.
	/// </summary>
	public void ToggleAudio()
	{
		// Modifico lo stato sul file.
		CM_AppDataManager.Instance().SoundStatus_OnFile = !m_bAudioEnabled;
		
		// Modifico lo stato in runtime.
		AudioEnabled = !m_bAudioEnabled;
		
		// The saved preference holds the requested value, while the runtime flag may have been
		// forced off by the ringer, so the two can differ.
		bool bRes = !NoRinger && m_bAudioEnabled;
		AudioListener.volume = (bRes ? 1.0f : 0.0f);
	}
	
	/// <summary>
	/// Metodo per disabilitare lo stato dell'audio.
	/// </summary>
	public void DisableAudioStatus()
	{
		// Mutes the listener without touching m_bAudioEnabled, so RestoreAudioStatus can bring
		// back the previous level.
		AudioListener.volume = 0.0f;
	}
	
	/// <summary>
	/// Metodo per ripristinare lo stato dell'audio.
	/// </summary>
	public void RestoreAudioStatus()
	{
		// Self-assignment reruns the setter, which reapplies the listener volume from the stored
		// flag and the current ringer mode.
		AudioEnabled = AudioEnabled;
	}	
	
	/// <summary>
	/// Riproduce un effetto audio (un File ID) in un punto specifico con un certo volume.
	/// </summary>
	/// <param name="eSFXId"></param>
	/// <param name="vPosition"></param>
	/// <param name="fVolume"></param>
	public void PlaySoundAtPoint(CM_Utils.SFXId eSFXId, Vector3 vPosition, float fVolume)
	{
		// Sounds are skipped entirely while time runs faster than normal.
		if (Time.timeScale <= 1.0f)
		{
			AudioClip rClip = null;
			// Unknown ids and clips that failed to load are silently ignored.
			if (m_dictAudioClips.TryGetValue(eSFXId, out rClip))
			{
				if (rClip != null) {
					AudioSource.PlayClipAtPoint(rClip,vPosition, fVolume * m_fSoundFxVolume);
				}
			}
		}
	} 
	
	/// <summary>
	/// Riproduce un effetto audio (un File ID) in un punto specifico.
	/// </summary>
	/// <param name="eSFXId"></param>
	/// <param name="vPosition"></param>
	public void PlaySoundAtPoint(CM_Utils.SFXId eSFXId, Vector3 vPosition)
	{
		PlaySoundAtPoint(eSFXId, vPosition, 1.0f * m_fSoundFxVolume);
	} 
	
	/// <summary>
	/// Riproduce un effetto audio da un gruppo audio.
	/// </summary>
	/// <param name="eAudioGroup"></param>
	/// <param name="vPosition"></param>
	public void PlaySoundAtPointFromRandomGroup(AudioGroups eAudioGroup, Vector3 vPosition)
	{
		// Throws KeyNotFoundException for a group not registered in the constructor, such as
		// GROUP_NONE.
		CM_Utils.SFXId[] array = m_dictRandomAudioGroups[eAudioGroup];
		// Random.Range with int arguments excludes the upper bound, so any index from 0 to Length
		// - 1 can be picked.
		Instance.PlaySoundAtPoint( array[Random.Range(0,array.Length)], vPosition, 1.0f * m_fSoundFxVolume);		
	}
	#endregion

	#region Metodi privati
	
	/// <summary>
	/// Costruttore privato.
	/// </summary>
	private CM_AudioManager()
	{
		// Set before any clip loads, so the saved preference, filtered by the ringer mode, fixes
		// the listener volume from the start.
		AudioEnabled = CM_AppDataManager.Instance().SoundStatus_OnFile;
						
		// Inizializzo i dati.
		for (CM_Utils.SFXId eSFXId = CM_Utils.SFXId.SFX_LEVEL_BEGIN; eSFXId < CM_Utils.SFXId.SOUNDID_COUNT;
				eSFXId = eSFXId + 1) {
				
				
			string strFilePath = CM_Utils.m_sdictSoundNames[eSFXId];
			AudioClip rClip = Resources.Load(strFilePath) as AudioClip;
			
			if (rClip == null) {
				Debug.LogWarning("Impossibile caricare la clip audio con id: " + eSFXId);
			}
			
			// A clip that failed to load is still stored as null, so the key exists and
			// PlaySoundAtPoint has to check the value.
			m_dictAudioClips.Add(eSFXId, rClip);
		}	
				
		m_dictRandomAudioGroups.Add(AudioGroups.GROUP_SMELLSTRONG,     m_svRandom_Strong_DrawingSounds);
		m_dictRandomAudioGroups.Add(AudioGroups.GROUP_SMELLWEAK,       m_svRandom_Weak_DrawingSounds);
		m_dictRandomAudioGroups.Add(AudioGroups.GROUP_SMELLFAST, 	   m_svRandom_Fast_DrawingSounds);
		
		m_dictRandomAudioGroups.Add(AudioGroups.GROUP_VACUUM,	   	   m_svRandom_VacuumSounds);	
		
		m_dictRandomAudioGroups.Add(AudioGroups.GROUP_MOUSE_SQUIT,	   m_svRandom_Mouse_Squit);
		
		m_dictRandomAudioGroups.Add(AudioGroups.GROUP_MOUSE_WALK_STEP, m_svRandom_Mouse_Walk_Step);
		m_dictRandomAudioGroups.Add(AudioGroups.GROUP_MOUSE_RUN_STEP,  m_svRandom_Mouse_Run_Step);
		
		m_dictRandomAudioGroups.Add(AudioGroups.GROUP_RAT_WALK_STEP,   m_svRandom_Rat_Walk_Step);
		m_dictRandomAudioGroups.Add(AudioGroups.GROUP_RAT_RUN_STEP,    m_svRandom_Rat_Run_Step);
		
		m_dictRandomAudioGroups.Add(AudioGroups.GROUP_DOG_BARK,   	   m_svRandom_Dog_Bark);				
	}	
	#endregion
}

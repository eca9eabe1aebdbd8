using UnityEngine;

// Questo script, se attaccato a una GameObject, permette di emettere un suono da riga di comando nel Dopesheet
public class CM_AudioPlayerStub : MonoBehaviour {
	//
	// MonoBehaviour
	//
	
	public virtual void	Awake() {
		// The component has no per-frame work. The public methods below do not depend on enabled,
		// so they remain usable from the Dopesheet.
		enabled = false;
	}
	
	public void	PlaySound(CM_Utils.SFXId eSFXId) {
		CM_AudioManager.Instance.PlaySoundAtPoint(eSFXId, gameObject.transform.position);
	}
	
	public void	PlaySoundFromRandomGroup(CM_AudioManager.AudioGroups eRandomAudioGroup) {
		CM_AudioManager.Instance.PlaySoundAtPointFromRandomGroup(eRandomAudioGroup, gameObject.transform.position);
	}
}

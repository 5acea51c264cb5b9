using UnityEngine;

public class EventMaster : MonoBehaviour {
	public delegate void VoidDeleate();
	public static EventMaster instance;

    void Awake()
    {
		instance = this;
	}

	public static event VoidDeleate onSequenceStart;
	public static event VoidDeleate onBowReady;
	public static event VoidDeleate onAiming;
	public static event VoidDeleate onShoot;
	public static event VoidDeleate onShootDone;

	public static event VoidDeleate onNewHighScore;


	public void OnSequenceStart(){
		if(onSequenceStart!=null)
			onSequenceStart();
	}

	public void OnBowReady(){
		if(onBowReady!=null)
			onBowReady();
	}

	public void OnAiming(){
		if(onAiming!=null)
			onAiming();
	}

	public void OnShoot(){
		if(onShoot!=null)
			onShoot();
	}

	public void OnShootDone(){
		if(onShootDone!=null)
			onShootDone();
	}

	public void OnNewHighScore(){
		if(onNewHighScore!=null)
			onNewHighScore();
	}
}

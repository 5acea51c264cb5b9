/*
 * Relays game phase signals. Components call the instance methods, and each one raises the
 * matching static event only when it has subscribers, because invoking a null delegate would
 * throw. Since the events are static, listeners such as GameGUI subscribe without a reference to
 * the instance.
 */
using UnityEngine;

public class EventMaster : MonoBehaviour {
	public delegate void VoidDelegate();
	public static EventMaster instance;

    void Awake()
    {
		instance = this;
	}

	public static event VoidDelegate onSequenceStart;
	public static event VoidDelegate onBowReady;
	public static event VoidDelegate onAiming;
	public static event VoidDelegate onShoot;
	public static event VoidDelegate onShootDone;

	public static event VoidDelegate onNewHighScore;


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

/*
 * Runs each shot: a press draws the bow, and a release or the end of DrawTime shoots at the target
 * offset by the release's distance from the direction pad. CheckScore scores the hit by ring, and
 * ExitZoom returns the arrow and starts the next sequence; busy blocks a new draw until then.
 */
using UnityEngine;

public class GameMaster : MonoBehaviour {
	public static GameMaster instance;
	public static int HiScore;

	public Arrow Arrow;
	public Transform Target;
	public sRanges[] Ranges;
	public float Arrows;
	public float DrawTime;
	public Vector3 AimRange;

	public int Score;
	public int round_points;
	public float round_arrows;

	Vector3 arrow_start;
	bool busy;
	bool drawn;
	float draw_timer;

	void Awake(){
		instance = this;
	}

	// Use this for initialization
	void Start () {
		arrow_start = Arrow.transform.position;
		StartSequence();
	}

	void StartSequence(){
		busy = false;
		GameGUI.instance.UpdateArrowsNo();
		EventMaster.instance.OnSequenceStart();
		EventMaster.instance.OnBowReady();
	}

	// Update is called once per frame
	void Update () {
		if(drawn){
			draw_timer -= Time.deltaTime;
			if(Input.GetMouseButtonUp(0) || draw_timer<=0)
				Shoot();
			else
				GameGUI.instance.ShowTimer(draw_timer);
		}
		else
			GameGUI.instance.HideTimer();

		if(!busy && Input.GetMouseButtonDown(0)){
			busy = true;
			drawn = true;
			draw_timer = DrawTime;
			EventMaster.instance.OnAiming();
			StartCoroutine(GameGUI.instance.ShowDirPad());
		}
	}

	void Shoot(){
		drawn = false;
		Arrows--;
		GameGUI.instance.UpdateArrowsNo();
		StartCoroutine(GameGUI.instance.HideDirPad());
		EventMaster.instance.OnShoot();

		// Offset in GUI viewport units times AimRange: a release 90 pixels straight above the
		// point DirPadScreenPos marks is 90 / 600 = .15, so .75 units above the target.
		Vector3 aim = GameGUI.instance.GUICamera.ScreenToViewportPoint(Input.mousePosition) - GameGUI.instance.DirPadScreenPos;
		Vector3 target = Target.position;
		target.x += aim.x*AimRange.x;
		target.y += aim.y*AimRange.y;
		Arrow.Shoot(target);
	}

	public void CheckScore(Vector3 hit){
		float d = (hit - Target.position).magnitude;
		round_points = 0;
		round_arrows = 0;
		foreach(sRanges r in Ranges){
			if(d<=r.d){
				round_points = r.points;
				round_arrows = r.arrows;
				break;
			}
		}
		Score += round_points;
		Arrows += round_arrows;
		// Strictly above, so tying the best raises no event; HiScore is static and outlives a
		// level reload.
		if(Score>HiScore){
			HiScore = Score;
			EventMaster.instance.OnNewHighScore();
		}
		EventMaster.instance.OnShootDone();
	}

	public void onCustomParticleFinish(int mode){
		if(mode==0)
			GameGUI.instance.AddPoint();
	}

	public void ExitZoom(){
		Arrow.transform.position = arrow_start;
		Arrow.Reset();
		StartSequence();
	}
}

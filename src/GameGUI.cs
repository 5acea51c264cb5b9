/*
 * Runs the in-game interface. It listens to EventMaster for the bow and shot phases. After each
 * shot, Update steps a frame-driven summary state machine: it slides in the round points, emits
 * one point particle per score step and shows the arrow change. It then either offers the next
 * arrow or, with no arrows left, shows a game-over leaderboard. Slides work by changing IconGlue
 * offsets, which take effect only through IconGlueMaster.UpdatePositions.
 */
using UnityEngine;
using System.Collections;

public class GameGUI : MonoBehaviour {
	public static GameGUI instance;

	public Camera GUICamera;
	public SceneFader Fader;
	public NaciagIcon ReadyIcon;
	public GameObject Points;
	public GameObject Arrows;
	public TextMesh PointsText;
	public TextMesh ArrowsText;

	public GameObject SummaryPoints;
	public TextMesh SummaryPointsText;
	public GameObject SummaryBest;

	public GameObject SummaryArrows;
	public TextMesh SummaryArrowsText;

	public GameObject LastArrowPopup;

	public GameObject GameOverPanel;

	IconGlue summary_points_glue;
	IconGlue summary_arrows_glue;
	IconGlue summary_gameover_glue;

	IconGlue points_no_glue;
	IconGlue arrows_no_glue;
	float points_glue_org_x;
	float arrows_glue_org_x;

	public CustomParticles PointsParticles;

	bool summary;
	float summary_timer;
	
	int summary_stage;


	IconGlueMaster glue;
	
	bool new_highscore;
	
	bool block;
	
	float timer_fade;

	public GameObject NaciagnieTimer;
	public TextMesh NaciagnieTimerText;
	public AnimationCurve StopwatchPopup;
	private Vector3 org_stopwatch_local_scale;
	
	int set_stopwatch_timer;

	public GameObject AgainButton;
	public GameObject NextArrowButton;

	public TextMesh[] FinalPlaces;
	public string[] HNames;
	public int[] HScores;

	public GameObject DirPad;
	[HideInInspector]
	public Vector3 DirPadScreenPos;

    void Awake()
    {
		instance = this;
		// The stopwatch scale is captured here so that ShowTimer always scales from the original
		// size rather than from an already scaled one.
		org_stopwatch_local_scale = NaciagnieTimer.transform.localScale;
	}

	bool first_game;

	// Use this for initialization
	void Start () {
		
		glue = GetComponent<IconGlueMaster>();
		summary_points_glue = SummaryPoints.GetComponent<IconGlue>();
		summary_arrows_glue = SummaryArrows.GetComponent<IconGlue>();
		summary_gameover_glue = GameOverPanel.GetComponent<IconGlue>();
		points_no_glue = Points.GetComponent<IconGlue>();
		arrows_no_glue = Arrows.GetComponent<IconGlue>();
		points_glue_org_x = points_no_glue.LocalDelta.x;
		arrows_glue_org_x = arrows_no_glue.LocalDelta.x;

		DirPad.SetActiveRecursively(false);
		StartCoroutine(ShowPanel());
		score_emitted = 0;
		arrows_set = 0;
		score_set = 0;
		PointsText.text = score_set.ToString();
		
        NextArrowButton.SetActiveRecursively(false);

		// Stored in the GUI camera's viewport coordinates, from 0 to 1, so the value does not
		// depend on the screen's pixel size.
		DirPadScreenPos = GUICamera.WorldToViewportPoint(DirPad.transform.position);

		// A stored best of zero counts as the first game, and in that game stage 2 skips the
		// new-best popup.
		if(GameMaster.HiScore==0)
			first_game = true;
		else
			first_game = false;
	}

	void OnEnable()
	{
		EventMaster.onSequenceStart += OnSequenceStart;
		EventMaster.onBowReady += OnBowReady;
		EventMaster.onAiming += OnAiming;
		EventMaster.onShootDone += OnShootDone;
		EventMaster.onNewHighScore += OnNewHighScore;
	}
	
	void OnDisable () {
		EventMaster.onSequenceStart -= OnSequenceStart;
		EventMaster.onBowReady -= OnBowReady;
		EventMaster.onAiming -= OnAiming;
		EventMaster.onShootDone -= OnShootDone;
		EventMaster.onNewHighScore -= OnNewHighScore;
	}

	/// <summary>
	/// score_emitted counts the points already shown as particles. Start sets both counters to 0,
	/// and stage 2 emits until score_emitted reaches GameMaster's Score.
	/// </summary>
	int score_set = -1;
	int score_emitted = -1;

	public void AddPoint(){
		score_set++;
		PointsText.text = score_set.ToString();
	}

	float arrows_set = -1;

	public void AddPoint(float change){
		arrows_set+=change;
		
		PointsText.text = score_set.ToString();
	}

	void OnSequenceStart(){
		summary = false;
		new_highscore = false;

		SummaryPoints.SetActiveRecursively(false);
		SummaryArrows.SetActiveRecursively(false);
		GameOverPanel.SetActiveRecursively(false);
		
		// The last-arrow popup appears only when the arrow count is above 0 and at most 1.
		if(GameMaster.instance.Arrows>0 && GameMaster.instance.Arrows<=1){
			GameObject go = (GameObject) Instantiate(LastArrowPopup);
			go.transform.parent = transform;
		}

	}
	
	void OnBowReady(){
		ReadyIcon.Show();
	}
	
	void OnAiming(){
		ReadyIcon.ScheduleHide();
	}

	void OnShootDone(){
		summary_timer = 0;
		summary_stage = 0;
		summary = true;
	}

	void OnNewHighScore(){
		new_highscore = true;
	}


	// Update is called once per frame
	void Update () {
		// GoToMainMenu sets block, which freezes the summary and Escape handling while the fade
		// runs.
		if(block)
			return;

		if(summary)
		{
		// The summary clock runs 1.6 times faster than real time, so a threshold of 1 means about
		// 0.625 seconds.
		summary_timer += Time.deltaTime*1.6f;
			switch(summary_stage){
			//Show Points
			case 0:
				if(summary_timer>=0.3f){
					// All three summary panels start two units to the left, so that later stages
					// can slide them in to 0.
					summary_points_glue.LocalDelta.x = -2;
					summary_arrows_glue.LocalDelta.x = -2;
					summary_gameover_glue.LocalDelta.x = -2;
					SummaryPointsText.text = "+"+ GameMaster.instance.round_points.ToString();
					SummaryPoints.SetActiveRecursively(true);
					summary_timer = 0;
					summary_stage = 1;
				}
				break;

			case 1:
				summary_points_glue.LocalDelta.x = Mathf.Lerp(-2f,0f,easing_function1(summary_timer*1f));
				if(summary_timer>=1f){
					summary_timer = 0;
					summary_stage = 2;
				}
				break;
			
			case 2:
				if(summary_timer>=0.25f){
					// Emits one particle each time 0.25 scaled seconds (about 0.16 s) pass, until
					// the count catches up. For example, going from 3 to 6 takes three emissions.
					if(score_emitted<GameMaster.instance.Score){
						score_emitted++;
						PointsParticles.Generate();
						summary_timer = 0;
					}
					else{
						summary_timer = 0;
						float val = GameMaster.instance.round_arrows;
						// The sign is added by hand because Abs drops it, so zero shows as +0.
						if(val>=0)
							SummaryArrowsText.text = "+"+Mathf.Abs(val).ToString();
						else
							SummaryArrowsText.text = "-"+Mathf.Abs(val).ToString();

						// A new best waits in stage 3 for 2 scaled seconds, and the best popup is
						// created only outside the first game.
						if(new_highscore){
							summary_stage = 3;
							if(!first_game){
								GameObject go = (GameObject) Instantiate(SummaryBest);
								go.transform.parent = transform;
							
							}
						}
						else{
							// With no change in arrows, the arrow panel is skipped and stage 6
							// follows at once.
							if(val==0){
								summary_stage = 6;
								break;
							}

							SummaryArrows.SetActiveRecursively(true);
							summary_stage = 4;
						}
					}
				}
				break;
			case 3:
				if(summary_timer>=2f){
					summary_timer = 0;
					SummaryArrows.SetActiveRecursively(true);
					float val = GameMaster.instance.round_arrows;
					
					if(val==0){
						summary_stage = 6;
						break;
					}
					summary_stage = 4;
				}
				
				break;
			case 4:
				summary_arrows_glue.LocalDelta.x = Mathf.Lerp(-2f,0f,easing_function1(summary_timer*1f));
				
				if(summary_timer>=1f){
					summary_timer = 0;
					summary_stage = 6;
				}
				break;

				
			case 6:
				// With no arrows left, the game-over sequence starts after 1 scaled second.
				// Otherwise, after 3 scaled seconds, stage 10 shows the next-arrow button.
				if(GameMaster.instance.Arrows<1){
					if(summary_timer>=1f){
						summary_stage = 7;
						summary_timer = 0;
						StartCoroutine( HidePanel() );
					}
				}
				else if(summary_timer>=3f)
				{
					summary_timer = 0;
					summary_stage = 10;
				}
				
				break;

			case 7:
				summary_points_glue.LocalDelta.x = Mathf.Lerp(0f,2f,easing_function1(summary_timer*1f));
				summary_arrows_glue.LocalDelta.x = Mathf.Lerp(0f,2f,easing_function1(summary_timer*1f));
				if(summary_timer>=2f){
					summary_timer = 0; 
					summary_stage = 8;
					GameOverPanel.SetActiveRecursively(true);
					
					SummaryPoints.SetActiveRecursively(false);
					SummaryArrows.SetActiveRecursively(false);
					
					// Merges the player's best into HScores, which is read in descending order.
					// Scores above HiScore come first, then one "You" row, then the rest shifted
					// down; i indexes HScores apart from the row n. For example, HScores 50, 40,
					// 30 with HiScore 45 on three rows gives 50, You 45, 40. A tie puts the player
					// above the equal score. If the player's row never appears, HScores and HNames
					// need as many entries as FinalPlaces.
					int i = 0;
					bool your = false;
					for(int n = 0; n!=FinalPlaces.Length; n++)
					{
						if(GameMaster.HiScore<HScores[i] || your){
							FinalPlaces[n].text = (n+1).ToString()+". "+HNames[i] +" "+HScores[i];
							i++;
						}
						else{
							FinalPlaces[n].text = (n+1).ToString()+". You "+GameMaster.HiScore;
							your = true;
						}
					}
					
				}
				break;
			case 8:
				summary_gameover_glue.LocalDelta.x = Mathf.Lerp(-2f, 0f, easing_function1(summary_timer*1f));
				if(summary_timer>=1f){
					summary_timer = 0; summary_stage = 9;
				}
				break;
			case 9:
				if(Input.GetMouseButtonUp(0)){
					RaycastHit hit = new RaycastHit();
					// The ray is tested only against AgainButton's own collider, up to 100 units,
					// so other objects cannot block the click.
					if(AgainButton.collider.Raycast(GUICamera.ScreenPointToRay(Input.mousePosition), out hit, 100)){
						
						Fader.FadeIn();
						Invoke("_RestartGame", 0.7f);
						
						// Moving to stage 11 stops stage 9 from starting the reload again; the
						// scene loads 0.7 s later, while the fade plays.
						summary_stage = 11;
					}
				}

				break;

			case 10:
				
				summary_timer = 0;
				summary_stage = 11;
				NextArrowButton.SetActiveRecursively(true);
				
				break;
				
			case 11:
				// Ends on any mouse release or after 7 scaled seconds (about 4.4 s), then hands
				// control back through ExitZoom.
				if(summary_timer>7f || Input.GetMouseButtonUp(0)){
					summary = false;
					GameMaster.instance.ExitZoom();
					NextArrowButton.SetActiveRecursively(false);
				}
				break;
			}


			
			// Runs on every summary frame, which applies whatever LocalDelta offsets the current
			// stage changed.
			glue.UpdatePositions();
		}


		if(Input.GetKeyUp(KeyCode.Escape)){
			GoToMainMenu();
		}
	}

	public void UpdateArrowsNo(){
		arrows_set = GameMaster.instance.Arrows;
		ArrowsText.text = arrows_set.ToString();

	}

	void GoToMainMenu(){
		block = true;
		Fader.FadeIn();
		// The delay lets the 1.4 s fade finish before the menu scene loads.
		Invoke("_GoToMainMenu", 1.4f);
	}

	void _GoToMainMenu(){
		Application.LoadLevel("MainMenu");
		
	}

	void _RestartGame(){
		Application.LoadLevel("Game");
	}

	/// <summary>
	/// Meant to be called once per frame during the countdown. Each call raises the fade by 0.08,
	/// reaching full opacity after 13 calls. It shows the time rounded up (2.3 shows as 3) and
	/// plays the tick only when that whole number changes.
	/// </summary>
	public void ShowTimer(float time){
		NaciagnieTimer.SetActiveRecursively(true);
		timer_fade += 0.08f; timer_fade = Mathf.Clamp01(timer_fade);
		Color c = Color.white; c.a = timer_fade;

		NaciagnieTimer.renderer.material.color = c;
		NaciagnieTimerText.renderer.material.color = c;
		int val = Mathf.CeilToInt(time);
		NaciagnieTimerText.text = val.ToString();
		if(val!=set_stopwatch_timer){
			NaciagnieTimer.audio.Play();
			set_stopwatch_timer = val;
		}
		// The scale follows the popup curve at the current fade value, so the stopwatch pops in as
		// it appears.
		NaciagnieTimer.transform.localScale = org_stopwatch_local_scale  * StopwatchPopup.Evaluate(timer_fade);
	}

	/// <summary>
	/// Each call lowers the fade by 0.1, so from full opacity it takes 10 calls before the
	/// stopwatch is deactivated.
	/// </summary>
	public void HideTimer(){
		if(timer_fade>0){
			timer_fade -= 0.1f; timer_fade = Mathf.Clamp01(timer_fade);
			Color c = Color.white; c.a = timer_fade;
			
			NaciagnieTimer.renderer.material.color = c;
			NaciagnieTimerText.renderer.material.color = c;
		
			if(timer_fade<=0)
				NaciagnieTimer.SetActiveRecursively(false);
		}
		else
			NaciagnieTimer.SetActiveRecursively(false);
		
	}
	
	/// <summary>
	/// Over 50 frames, slides the points counter in from -2 and the arrows counter in from +2 to
	/// the offsets recorded in Start.
	/// </summary>
	public IEnumerator ShowPanel()
	{
		float timer = 0;
		for(int i = 0; i!=50; i++){
			timer = i/50f;
			points_no_glue.LocalDelta.x =
				Mathf.Lerp(-2, points_glue_org_x, easing_function1(timer));
			arrows_no_glue.LocalDelta.x =
				Mathf.Lerp(2, arrows_glue_org_x, easing_function1(timer));
			glue.UpdatePositions();
			yield return null;
		}
		
		yield return null;
	}
	
	/// <summary>
	/// The reverse of ShowPanel: over 50 frames it moves both counters from their recorded offsets
	/// back out to -2 and +2.
	/// </summary>
	public IEnumerator HidePanel()
	{
		float timer = 0;
		for(int i = 0; i!=50; i++){
			timer = i/50f;
			points_no_glue.LocalDelta.x =
				Mathf.Lerp(points_glue_org_x, -2, easing_function1(timer));
			arrows_no_glue.LocalDelta.x =
				Mathf.Lerp(arrows_glue_org_x, 2, easing_function1(timer));
			glue.UpdatePositions();
			yield return null;
		}
		
		yield return null;
	}

	
	/// <summary>
	/// Activates the pad first, then raises its alpha in steps of 0.1, one per frame.
	/// </summary>
	public IEnumerator ShowDirPad(){
		DirPad.SetActiveRecursively(true);
		for(int i = 0; i!=10; i++){
			Color c = Color.white; c.a = i/10f; DirPad.renderer.material.color = c;
			yield return null;
		}
		yield return null;
	}
	
	public IEnumerator HideDirPad(){
		for(int i = 0; i!=10; i++){
			Color c = Color.white; c.a = 1-i/10f; DirPad.renderer.material.color = c;
			yield return null;
		}
		DirPad.SetActiveRecursively(false);
		yield return null;
	}


	/// <summary>
	/// Computes t^5 - 5t^4 + 10t^3 - 10t^2 + 5t, which equals 1 - (1 - t)^5. This eases out: it
	/// moves fast at first and flattens at the end, so t = 0.5 already gives 0.96875.
	/// </summary>
	float easing_function1(float t){
		t = Mathf.Clamp01(t);
		float b = 0.0f;
		float c = 1.0f;
		float d = 10.0f;
		t *= d;
		t /= d;
		float ts = t*t;  
		float tc = ts*t;
		return b+c*(tc*ts + -5*ts*ts + 10*tc + -10*ts + 5*t );
	}

}

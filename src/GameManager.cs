/*
 * Runs the game's flow. This plain class records the player's input readings in a GameStates
 * object and, from its event handlers, decides which inputs to reveal next and which finish to
 * raise. Inputs report through Singleton.SiEventManager. The manager answers with
 * ShowNewInputEvent to reveal controls, or raises a FinishTypes value directly as the event, which
 * DeathManager turns into an ending. Initialize starts everything, Reset restores the panel and
 * physics for a new run, and unlocked finishes are kept across resets.
 */
using System.Collections.Generic;
using UnityEngine;



public class GameManager
{
	public enum FinishTypes {
		None,		// did not finish the game
		HappyEnd,	// happy end
		Electrocuted,	// knob
		Gassed,		// slider
		Foot,		// nuke
		Laser,		// wires
		Transmog,
		Microwaves,	// corner
		Frozen,
		SpanishInqisition,
		SmallElectrocute,
	};

	public enum InputTypes
	{
		KNOB,
		
		BIG_BUTTON,
		
		SWITCH,
		
		DIODEPUZZLE,
		
		WIRES,
		
		SLIDER,
		
		BUTTONPUZZLE,

		SWITCHES_6,

		RESET_LEVER,

		_RESET,

		NUKE,

		CORNER,

		COLOR_BUTTONS

	};
	
	/// <summary>
	/// Snapshot of input readings for one run. The constructor's values describe the starting
	/// panel: slider at 100, knob at 0. Reset replaces the whole object.
	/// </summary>
	public class GameStates
	{
		public float KnobRotation;
		public float SliderValue;
		public bool SwitchToggled;
		public bool DiodePuzzleSolved;
		public bool BinarySwitchSolved;
		public bool WirePuzzleSolved;

		public bool NukeClicked;

		public bool CornerSolved;
		
		public GameStates()
		{
			KnobRotation = 0f;
			SliderValue = 100f;
			SwitchToggled = false;
			DiodePuzzleSolved = false;
			BinarySwitchSolved = false;
			WirePuzzleSolved = false;
			NukeClicked = false;
			CornerSolved = false;
		}
	};
	
	public class ShowNewInputEvent
	{
		public InputTypes inputToShow;
		
		public ShowNewInputEvent(InputTypes input)
		{
			inputToShow = input;
		}
	}

    private GameStates _stateOfGame;

    #region Methods
	/// <summary>
	/// Not cleared by Reset, so endings unlocked in earlier runs stay recorded. setFinishAsUnlocked
	/// keeps the list free of duplicates.
	/// </summary>
	private List<Finishes> unlockedFinishes = new List<Finishes>();

		public GameManager()
		{

		}
		

		
		public void Initialize()
		{
		// Reset runs first so that _stateOfGame exists before any handler can read it.
		Reset();
		// Hook up to any events we are interested in
		Singleton.SiEventManager.RegisterEventHandler<Knob.KnobRotationAngleChange>(OnKnobRotationChange);
		Singleton.SiEventManager.RegisterEventHandler<DiodePuzzle.DiodePuzzleSolved>(OnDiodePuzzleSolved);
		Singleton.SiEventManager.RegisterEventHandler<BinarySwitchPuzzle.BinaryPuzzleSolved>(OnBinaryPuzzleSolved);
		Singleton.SiEventManager.RegisterEventHandler<ResetLever.ResetLeverChange>(OnResetLever);

		Singleton.SiEventManager.RegisterEventHandler<BigRedButton.BigRedButtonClick>(OnBigRedButtonClick);
		Singleton.SiEventManager.RegisterEventHandler<Slider.SliderValue>(OnSliderValueChange);
		Singleton.SiEventManager.RegisterEventHandler<Switch.SwitchToggleEvent>(OnSwitchToggled);

		Singleton.SiEventManager.RegisterEventHandler<WirePuzzle.WirePuzzleSolved>(OnWirePuzzleSolved);

		Singleton.SiEventManager.RegisterEventHandler<NukeButton.NukeButtonClick>(OnNukeClicked);

		Singleton.SiEventManager.RegisterEventHandler<CornerMother.CornerDone>(OnCornerDone);

		Singleton.SiEventManager.RegisterEventHandler<ColorButtons.ColorButtonPressed>(OnColorButtonPressed);
		
		Singleton.SoundManager.PlayMusic("BackgroundNoise");
		}

		public void Deinitialize()
		{
		// Unhook any events we were waiting on
		if (Singleton.IsValid) {
			Singleton.SiEventManager.UnregisterEventHandler<Knob.KnobRotationAngleChange> (OnKnobRotationChange);
			Singleton.SiEventManager.UnregisterEventHandler<DiodePuzzle.DiodePuzzleSolved> (OnDiodePuzzleSolved);
			Singleton.SiEventManager.UnregisterEventHandler<BinarySwitchPuzzle.BinaryPuzzleSolved> (OnBinaryPuzzleSolved);
			Singleton.SiEventManager.UnregisterEventHandler<ResetLever.ResetLeverChange> (OnResetLever);

			Singleton.SiEventManager.UnregisterEventHandler<BigRedButton.BigRedButtonClick> (OnBigRedButtonClick);
			Singleton.SiEventManager.UnregisterEventHandler<Slider.SliderValue> (OnSliderValueChange);
			Singleton.SiEventManager.UnregisterEventHandler<Switch.SwitchToggleEvent> (OnSwitchToggled);

			Singleton.SiEventManager.UnregisterEventHandler<WirePuzzle.WirePuzzleSolved> (OnWirePuzzleSolved);

			Singleton.SiEventManager.UnregisterEventHandler<NukeButton.NukeButtonClick> (OnNukeClicked);

			Singleton.SiEventManager.UnregisterEventHandler<CornerMother.CornerDone> (OnCornerDone);

			Singleton.SiEventManager.UnregisterEventHandler<ColorButtons.ColorButtonPressed> (OnColorButtonPressed);
		}
		}
		
		public void Reset()
		{
		_stateOfGame = new GameStates();

		// _RESET goes first so every listening input hides and clears itself. The three events
		// after it bring back the starting controls: big button, switch and reset lever.
		Singleton.SiEventManager.RaiseSiEvent (new ShowNewInputEvent(InputTypes._RESET));
		Singleton.SiEventManager.RaiseSiEvent (new ShowNewInputEvent(InputTypes.BIG_BUTTON));
		Singleton.SiEventManager.RaiseSiEvent (new ShowNewInputEvent(InputTypes.SWITCH));
		Singleton.SiEventManager.RaiseSiEvent (new ShowNewInputEvent(InputTypes.RESET_LEVER));
	
		// Puts the hinge and hatch back in place, motionless and with gravity off, undoing the
		// drop that OnNukeClicked starts. Both objects must exist under these names, or Find
		// returns null and the chained calls throw.
		GameObject.Find ("hinge").GetComponent<Rigidbody> ().drag = 10f;
		GameObject.Find ("hinge").GetComponent<Rigidbody> ().useGravity = false;
		GameObject.Find ("hinge").transform.position = new Vector3(2.34f,-7.45f,0f);
		GameObject.Find ("hinge").GetComponent<Rigidbody> ().velocity = new Vector3(0f,0f,0f);
		GameObject.Find ("hinge").transform.rotation = new Quaternion(0, 0,0,1);
		
		GameObject.Find ("hatch").GetComponent<Rigidbody> ().useGravity = false;
		GameObject.Find ("hatch").GetComponent<Rigidbody> ().velocity = new Vector3(0f,0f,0f);
		GameObject.Find ("hatch").transform.position = new Vector3(-0.39f,-8.47f,0f);
		GameObject.Find ("hatch").transform.rotation = new Quaternion(0, 0,0,1);
		}

	public void setFinishAsUnlocked(FinishTypes type){
		if (!isFinishAlreadyUnlocked(type)) {
			unlockedFinishes.Add(new GameManager.Finishes(type));
		}
	}

	public bool isFinishAlreadyUnlocked(FinishTypes type){
		// Linear scan; the list holds at most one entry per finish type.
		for(int i = 0; i<unlockedFinishes.Count; i++){
			if(unlockedFinishes[i].ending == type){
				return true;
			}
		}
		return false;
	}

	#endregion

		private void OnKnobRotationChange(Knob.KnobRotationAngleChange evt)
		{
		_stateOfGame.KnobRotation = evt.angle;
		}
		
		private void OnDiodePuzzleSolved(DiodePuzzle.DiodePuzzleSolved evt)
		{
		_stateOfGame.DiodePuzzleSolved = evt.isSolved;

		// These three inputs appear whatever value evt.isSolved holds.
		Singleton.SiEventManager.RaiseSiEvent(new ShowNewInputEvent(InputTypes.SLIDER));
		Singleton.SiEventManager.RaiseSiEvent(new ShowNewInputEvent(InputTypes.KNOB));
		Singleton.SiEventManager.RaiseSiEvent(new ShowNewInputEvent(InputTypes.NUKE));
		}
		
		private void OnBinaryPuzzleSolved(BinarySwitchPuzzle.BinaryPuzzleSolved evt)
		{
		_stateOfGame.BinarySwitchSolved = evt.isSolved;
		
		// Solving the switch code leads straight to HappyEnd, which DeathManager does not record
		// as unlocked.
		Singleton.SiEventManager.RaiseSiEvent(FinishTypes.HappyEnd);
		}

		private void OnResetLever(ResetLever.ResetLeverChange evt)
		{
		Reset ();
		}

		private void OnBigRedButtonClick(BigRedButton.BigRedButtonClick eventValue)
		{
		// With the switch untoggled, the knob angle decides. Above 315 or below 75 electrocutes,
		// which includes the reset value 0. Strictly between 80 and 100 gives the happy end (90
		// wins). From 75 to 80 or 100 to 315, nothing happens. With the switch toggled, the press
		// reveals the diode puzzle instead.
		if (!_stateOfGame.SwitchToggled)
		{

			if (_stateOfGame.KnobRotation > 315 || _stateOfGame.KnobRotation < 75 ){
				Singleton.SiEventManager.RaiseSiEvent(FinishTypes.Electrocuted);

				
					
			}else if (_stateOfGame.KnobRotation < 100 && _stateOfGame.KnobRotation > 80 ){

					Singleton.SiEventManager.RaiseSiEvent(FinishTypes.HappyEnd);
			}
		} else
		{
			Singleton.SiEventManager.RaiseSiEvent(new ShowNewInputEvent(InputTypes.DIODEPUZZLE));
		}
		}
		
		private void OnSliderValueChange(Slider.SliderValue evt)
		{
		_stateOfGame.SliderValue = evt.value;
		
		//reaction to state
		if (_stateOfGame.SliderValue < 20)
		{
			Singleton.SiEventManager.RaiseSiEvent(FinishTypes.Gassed);
			
			return;
		}
		}
		
		private void OnSwitchToggled(Switch.SwitchToggleEvent evt)
		{
		_stateOfGame.SwitchToggled = evt.bToggled;
		}

		private void OnWirePuzzleSolved(WirePuzzle.WirePuzzleSolved evt)
		{
		// Success reveals the color buttons and the corner input, failure ends in Laser, and the
		// log line runs either way.
		if (evt.isSolved) {
			_stateOfGame.WirePuzzleSolved = evt.isSolved;
			
			//show corner button
			Singleton.SiEventManager.RaiseSiEvent(new ShowNewInputEvent(InputTypes.COLOR_BUTTONS));
			Singleton.SiEventManager.RaiseSiEvent(new ShowNewInputEvent(InputTypes.CORNER));
		
		} else 
		{
			Singleton.SiEventManager.RaiseSiEvent(FinishTypes.Laser);
		}

		Debug.Log("Wires done!");

		}

		private void OnNukeClicked(NukeButton.NukeButtonClick evt)
		{
		_stateOfGame.NukeClicked = true; 

		// The slider also gates the nuke. Strictly between 20 and 95 reveals the wires and drops
		// the hatch. 95 or more, including the untouched 100, gives Foot. 20 or less does nothing.
		if(_stateOfGame.SliderValue > 20 && _stateOfGame.SliderValue <95){
				Singleton.SiEventManager.RaiseSiEvent (new ShowNewInputEvent(InputTypes.WIRES));

				GameObject.Find ("hatch").GetComponent<Rigidbody> ().useGravity = true;
				GameObject.Find ("hinge").GetComponent<hatchPhysic> ().falloff();

		}else if(_stateOfGame.SliderValue >= 95){
				Singleton.SiEventManager.RaiseSiEvent(FinishTypes.Foot);
		}
		}

		private void OnColorButtonPressed(ColorButtons.ColorButtonPressed evt)
		{
		// Only BLUE and YELLOW react; any other color is ignored.
		if(evt.buttonPressed == ColorButtons.ColorButtonColor.BLUE)
			Singleton.SiEventManager.RaiseSiEvent(new ShowNewInputEvent(InputTypes.SWITCHES_6));

		else if(evt.buttonPressed == ColorButtons.ColorButtonColor.YELLOW)
			Singleton.SiEventManager.RaiseSiEvent(FinishTypes.Transmog);
		
		}
		
		private void OnCornerDone(CornerMother.CornerDone evt)
		{
		_stateOfGame.CornerSolved = true;

		Singleton.SiEventManager.RaiseSiEvent(FinishTypes.Microwaves);
		}

	/// <summary>
	/// Wrapper holding one unlocked ending in unlockedFinishes.
	/// </summary>
	class Finishes {
		public FinishTypes ending;

		public Finishes(FinishTypes type){
			ending = type;
		}
	}
}

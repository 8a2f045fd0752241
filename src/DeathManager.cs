/*
 * Turns each finish result into its ending. It listens for GameManager.FinishTypes values raised
 * as events and records death endings as unlocked in GameManager. It then raises a CurtainEvent,
 * which disables the inputs' colliders, and starts the animation object that belongs to that
 * ending.
 */
using UnityEngine;

public class DeathManager : MonoBehaviour {

	public SkeletonAnimation parrotAnimation;

	public ElectrocuteGunAnimation elektroGunAnim;
	public FootDeathAnimation foot;
	public GasDeathAnimation gas;

	public AliveAnimation alive;
    public LaserGunAnimation laser;
    public TransmogAnimation trans;
    public MicrowavesAnimation micro;


	public void Awake()
    {
        Singleton.SiEventManager.RegisterEventHandler<GameManager.FinishTypes>(OnFinish);
    }

    public void OnDestroy()
    {
        if (Singleton.IsValid)
        {
            Singleton.SiEventManager.UnregisterEventHandler<GameManager.FinishTypes>(OnFinish);
        }
    }

    private void OnFinish(GameManager.FinishTypes evt)
    {
		// HappyEnd, None and SmallElectrocute are not recorded. Every other value, including
		// Frozen and SpanishInqisition, is logged and unlocked.
		if (evt != GameManager.FinishTypes.HappyEnd && evt != GameManager.FinishTypes.None && evt!=GameManager.FinishTypes.SmallElectrocute) {
			Debug.Log("Parrot is dead: "+evt);
			Singleton.GameManager.setFinishAsUnlocked(evt);
		}
		else if(evt==GameManager.FinishTypes.HappyEnd)
		{
			Debug.Log("Parrot is alive!");
		}
		
		// Raised for every finish, None included, before any animation starts.
		Singleton.SiEventManager.RaiseSiEvent(new CurtainEvent());

		//play animation
		switch(evt)
		{
		case(GameManager.FinishTypes.None):break;
		case(GameManager.FinishTypes.HappyEnd):
			alive.StartAnim();
			break;
		case(GameManager.FinishTypes.Electrocuted):
			elektroGunAnim.startAnim();
			break;
            
        case(GameManager.FinishTypes.Gassed):
            gas.startAnim();
            break;

        case(GameManager.FinishTypes.Foot):
            // Foot is started by setting its enable field rather than by calling a start method.
            foot.enable = true;
            break;
            
        case(GameManager.FinishTypes.Laser):
            laser.StartAnim();
            break;
        case(GameManager.FinishTypes.Transmog):
            trans.StartAnim();
            break;
        case(GameManager.FinishTypes.Microwaves):
            micro.StartAnim();
            break;
        // Frozen, SpanishInqisition and None get the curtain but no animation.
        case(GameManager.FinishTypes.Frozen):
            break;
        case(GameManager.FinishTypes.SpanishInqisition):
            break;
        default:
            break; 
		}
    }
    
    void OnAnimationFinish()
	{
		Singleton.SiEventManager.RaiseSiEvent(new CurtainEvent());
	}

	void SmallElectrocute(){
		parrotAnimation.AnimationName = "almost";

		parrotAnimation.loop=true;
	}
    
    public class CurtainEvent
    {
        public CurtainEvent()
        {
        }
    }
}

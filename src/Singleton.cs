using UnityEngine;

/// <summary>
/// The object the engine starts the game through. Its managers are made on first use, so every
/// script can reach them from its Awake whatever order the objects wake in; they are dropped when
/// this object is destroyed.
/// </summary>
public class Singleton : MonoBehaviour
{
    #region Fields
    private static SiEventManager _siEventManager;
    private static GameManager _gameManager;
    private static TimeMachine _timeMachine;
    private static SoundManager _soundManager;
    #endregion

    #region Properties
    public static bool IsValid
    {
        get { return _siEventManager != null; }
    }

    public static SiEventManager SiEventManager
    {
        get { Create(); return _siEventManager; }
    }

    public static GameManager GameManager
    {
        get { Create(); return _gameManager; }
    }

    public static TimeMachine TimeMachine
    {
        get { Create(); return _timeMachine; }
    }

    public static SoundManager SoundManager
    {
        get
        {
            if (_soundManager == null)
                _soundManager = FindObjectOfType<SoundManager>();
            return _soundManager;
        }
    }
    #endregion

    #region Methods
    private static void Create()
    {
        if (_siEventManager == null)
        {
            _siEventManager = new SiEventManager();
            _gameManager = new GameManager();
            _timeMachine = new TimeMachine();
        }
    }

    // Every object of the scene has woken by now.
    void Start()
    {
        GameManager.Initialize();
    }

    void Update()
    {
        SiEventManager.Update();
    }

    void OnDestroy()
    {
        GameManager.Deinitialize();
        _siEventManager = null;
        _gameManager = null;
        _timeMachine = null;
        _soundManager = null;
    }
    #endregion
}

/*
 * A singleton game-over intro state. Enter shows the failure sprite and a mask. For 2.5 s Execute
 * grows the sprite from a quarter of its size with an elastic ease and fades the mask in linearly.
 * After 3 s it switches to FlowGameOver, and Exit hides both objects.
 */
using UnityEngine;

public sealed class FlowBeforeGameOver : FSMState<GameManager>
{
	private static readonly FlowBeforeGameOver instance;

	private float _actualTime = 0.0f;
	private float _duration = 2.5f;
	private float _deltaTime = 0.0f;

	private OTSprite _fantasyFaild;
	private OTSprite _gameOverMask;
	
	private OTEaseElasticInOut _easyElasticOut = new OTEaseElasticInOut();
	private OTEaseLinear _easeLinear = new OTEaseLinear();
	private Vector2 _orginalSize = Vector2.one;
	private Vector2 fromValue = Vector2.one;
	private FlowBeforeGameOver ()
	{

	}


	static FlowBeforeGameOver()
	{
		instance = new FlowBeforeGameOver();
	}

	public static FlowBeforeGameOver Instance
	{
		get { return instance;}
	}
	
  	public override void Enter(GameManager gManager)
    {
        // The sprite and its full size are cached only on the first Enter, so fromValue is always
        // a quarter of that size; a 400x200 sprite starts at 100x50.
        if(_fantasyFaild == null) 
        {
        	_fantasyFaild = GameManager.instance.fantasyFailed;
        	_orginalSize = _fantasyFaild.size;
        	fromValue = _orginalSize /4;
   		}
   		if(_gameOverMask == null){	
			_gameOverMask = GameManager.instance.gameOverMask;
		}
		GUIManager.HideHUD();
		
		_fantasyFaild.gameObject.SetActiveRecursively(true);
		_gameOverMask.gameObject.SetActiveRecursively(true);
	
        _fantasyFaild.size = fromValue; 
                
		_actualTime = 0.0f;
		
    }

    public override void Execute(GameManager gManager)
    {

		_deltaTime = Time.deltaTime;
		_actualTime += _deltaTime;

		if (_actualTime < _duration)
		{
            Vector2 size = Vector2.zero;
            // ease(t, start, change, duration) gives start at t = 0 and start + change at t = 2.5.
            // Between 2.5 s and 3 s the last computed size and alpha are kept.
            size.x = _easyElasticOut.ease(_actualTime, fromValue.x, _orginalSize.x - fromValue.x, _duration);
			size.y = _easyElasticOut.ease(_actualTime, fromValue.y, _orginalSize.y - fromValue.y, _duration);			
            _fantasyFaild.size = size;
        }

		if (_actualTime < _duration)
		{
			_gameOverMask.alpha = _easeLinear.ease (_actualTime, 0.0f, 1.0f, _duration);
		}
        
        if (_actualTime > 3.0f)
        {
            gManager.ChangeState(FlowGameOver.Instance);
        }
    }

    public override void Exit(GameManager gManager)
    {
		_fantasyFaild.gameObject.SetActiveRecursively(false);
		_gameOverMask.gameObject.SetActiveRecursively(false);

    }
}

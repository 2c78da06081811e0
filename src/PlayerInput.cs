/*
 * Resolves the player-one controller's Unity axis names and key codes through the OUYA SDK and
 * publishes them in static fields for other scripts. The mapping is rebuilt on Awake, whenever the
 * SDK reports a joystick calibration, and whenever a Y-axis inversion preference changes. Each
 * stick axis also gets a sign multiplier of 1 or -1.
 */
using UnityEngine;

public class PlayerInput : MonoBehaviour, OuyaSDK.IJoystickCalibrationListener {

    /// <summary>
    /// The user's own Y inversion preferences. They are applied on top of the SDK's inversion flags
    /// when the static multipliers are built.
    /// </summary>
    bool invertLeftJoystickY;
    bool invertRightJoystickY;
    
    public static OuyaSDK.OuyaPlayer Player = OuyaSDK.OuyaPlayer.player1;

	public static int lStickInvertX = 1;
	public static int lStickInvertY = 1;
	public static int rStickInvertX = 1;
	public static int rStickInvertY = 1;
	
	public static string LSTICK_X;
	public static string LSTICK_Y;
	
	public static string RSTICK_X;
	public static string RSTICK_Y;
	
	private static bool lStickXAxisInverted;
	private static bool lStickYAxisInverted;
	private static bool rStickXAxisInverted;
	private static bool rStickYAxisInverted;
	
	public static KeyCode DPAD_UP;
	public static KeyCode DPAD_DOWN;
	public static KeyCode DPAD_LEFT;
	public static KeyCode DPAD_RIGHT;
	
	public static KeyCode BUTTON_LB;
	public static KeyCode BUTTON_LT;
	public static KeyCode BUTTON_RB;
	public static KeyCode BUTTON_RT;
	
	public static KeyCode BUTTON_O;
	public static KeyCode BUTTON_U;
	public static KeyCode BUTTON_Y;
	public static KeyCode BUTTON_A;
	
    /// <summary>
    /// Registers before building the mapping, so a calibration reported later also rebuilds it.
    /// </summary>
    void Awake() {
        OuyaSDK.registerJoystickCalibrationListener(this);
        SetupJoystickCalibration();
    }

    /// <summary>
    /// Unregisters so the SDK no longer calls back into a destroyed component.
    /// </summary>
    void OnDestroy()
    {
        OuyaSDK.unregisterJoystickCalibrationListener(this);
        Input.ResetInputAxes();
    }

    /// <summary>
    /// Rebuilds at once, so the new preference takes effect without waiting for a calibration
    /// event.
    /// </summary>
    public void InvertLeftJoystickY(bool invert)
    {
        invertLeftJoystickY = invert;
        SetupJoystickCalibration();
    }

    public void InvertRightJoystickY(bool invert)
    {
        invertRightJoystickY = invert;
        SetupJoystickCalibration();
    }

    void Start() {
        Input.ResetInputAxes();
        OuyaSDK.UpdateJoysticks();
    }
    
    public void OuyaOnJoystickCalibration() {
        SetupJoystickCalibration();
    }

    void SetupJoystickCalibration()
    {
		// Zeroes all axes and buttons for a frame, so readings taken under the old mapping don't
		// carry into the new one.
		Input.ResetInputAxes();
		
		LSTICK_X =  OuyaSDK.GetUnityAxisName(OuyaSDK.KeyEnum.AXIS_LS_X, Player);
		LSTICK_Y = 	OuyaSDK.GetUnityAxisName(OuyaSDK.KeyEnum.AXIS_LS_Y, Player);
		
		RSTICK_X = 	OuyaSDK.GetUnityAxisName(OuyaSDK.KeyEnum.AXIS_RS_X, Player);
		RSTICK_Y = 	OuyaSDK.GetUnityAxisName(OuyaSDK.KeyEnum.AXIS_RS_Y, Player);

		DPAD_UP = 	OuyaSDK.GetUnityKeyCode(OuyaSDK.KeyEnum.BUTTON_DPAD_UP, Player);
		DPAD_DOWN = 	OuyaSDK.GetUnityKeyCode(OuyaSDK.KeyEnum.BUTTON_DPAD_DOWN, Player);
		DPAD_LEFT = 	OuyaSDK.GetUnityKeyCode(OuyaSDK.KeyEnum.BUTTON_DPAD_LEFT, Player);
		DPAD_RIGHT = 	OuyaSDK.GetUnityKeyCode(OuyaSDK.KeyEnum.BUTTON_DPAD_RIGHT, Player);

		// Turns the SDK's inverted flag into a multiplier: inverted gives -1, otherwise 1.
		lStickXAxisInverted = OuyaSDK.GetAxisInverted(OuyaSDK.KeyEnum.AXIS_LS_X, Player);
		lStickInvertX = lStickXAxisInverted ? -1 : 1;
		
		lStickYAxisInverted = OuyaSDK.GetAxisInverted(OuyaSDK.KeyEnum.AXIS_LS_Y, Player);	
		lStickInvertY = lStickYAxisInverted ? -1 : 1;
		
		rStickXAxisInverted = OuyaSDK.GetAxisInverted(OuyaSDK.KeyEnum.AXIS_RS_X, Player);
		rStickInvertX = rStickXAxisInverted ? -1 : 1;
		
		rStickYAxisInverted = OuyaSDK.GetAxisInverted(OuyaSDK.KeyEnum.AXIS_RS_Y, Player);
		rStickInvertY = rStickYAxisInverted ? -1 : 1;

		// The preference flips the sign again after the SDK flag, so an SDK-inverted axis (-1)
		// with the preference set becomes 1, and a non-inverted one becomes -1.
		if(invertLeftJoystickY) 
			lStickInvertY *= -1;
		
		if(invertRightJoystickY) 
			rStickInvertY *= -1;

		// The shoulder and trigger buttons map to the SDK's L1/L2 and R1/R2 keys.
		BUTTON_LB = OuyaSDK.GetUnityKeyCode(OuyaSDK.KeyEnum.BUTTON_L1, Player);
		BUTTON_LT = OuyaSDK.GetUnityKeyCode(OuyaSDK.KeyEnum.BUTTON_L2, Player);
		
		BUTTON_RB = OuyaSDK.GetUnityKeyCode(OuyaSDK.KeyEnum.BUTTON_R1, Player);
		BUTTON_RT = OuyaSDK.GetUnityKeyCode(OuyaSDK.KeyEnum.BUTTON_R2, Player);

		BUTTON_O = OuyaSDK.GetUnityKeyCode(OuyaSDK.KeyEnum.BUTTON_O, Player);
		BUTTON_U = OuyaSDK.GetUnityKeyCode(OuyaSDK.KeyEnum.BUTTON_U, Player);
		BUTTON_Y = OuyaSDK.GetUnityKeyCode(OuyaSDK.KeyEnum.BUTTON_Y, Player);
		BUTTON_A = OuyaSDK.GetUnityKeyCode(OuyaSDK.KeyEnum.BUTTON_A, Player);
    }

}

/*
 * Turns horizontal input into a camera velocity that either pans the main camera along X or turns
 * it around the Y axis, depending on controlType. Each frame the input adds to the velocity, the
 * camera moves by velocity times frame time inside fixed limits, and the velocity then decays
 * linearly toward zero, so a flick keeps gliding. Awake caches the main camera, which every other
 * method uses. Disabling the component puts the camera back to its reset pose.
 */
using System;
using M4u;
using UnityEngine;
using XLua;
using Object = UnityEngine.Object;

/// <summary>
/// 手指拖动镜头，只限于水平方向
/// </summary>
[Hotfix (HotfixFlag.Stateless)]
public class StageCameraController : MonoBehaviour
{
    public enum ControlType
    {
        Move = 0,
        Rotate = 1,
    }

    public ControlType controlType;

    //平移控制
    //+X方向是屏幕右方，-X方向是屏幕左方
    [Header("平移")]
    public float maxX;
    public float minX;
    public float defaultX;
    /// <summary>
    /// Cached once in Awake, so a later change of main camera is not followed.
    /// </summary>
    Camera camera;
    /// <summary>
    /// Drag velocity in units per second, kept between frames to give inertia.
    /// </summary>
    float  moveSpeed = 0; //移动速度
    public float moveSensitivity = 0.1f;    //移动灵敏度 比例系数
    public float moveSlowDown = 20;         //减速速率

    // 旋转
    [Header("旋转")]
    float _cameraRotY;
    float rotSpeed = 0;
    public float minRotateY = -9.0f;
    public float maxRotateY = 17.5f;
    public float rotSensitivity = 0.1f;
    public float rotSlowDown = 20;

	// Use this for initialization
	void Start ()
	{

	}

    private void OnEnable()
    {
    }

    private void OnDisable()
    {
        ResetCamera();
    }

    private void Awake()
    {
        camera = Camera.main;
    }

    // Update is called once per frame
    void Update ()
	{
        var deltaX = 0.0f;

        // Arrow keys take precedence over touch and give a fixed 10 per frame. Touch uses the
        // first finger's movement since the previous frame.
        if (Input.GetKey(KeyCode.LeftArrow))
            deltaX = -10;
        else if (Input.GetKey(KeyCode.RightArrow))
            deltaX = 10;
        else if (Input.touchCount > 0) {
            deltaX = Input.GetTouch(0).deltaPosition.x;
        }

        if (controlType == ControlType.Move)
        {
            UpdateMove(deltaX);
        }
        else if (controlType == ControlType.Rotate)
        {
            UpdateRotate(deltaX);
        }
	}

    void UpdateMove(float deltaX)
    {
        // Example: holding an arrow key with sensitivity 0.1 adds 1 to the speed each frame.
        moveSpeed += deltaX * moveSensitivity;
        var pos = camera.transform.position;
        // Subtracting moves the camera against the drag, so the scene follows the finger.
        pos.x -= moveSpeed * Time.deltaTime;
        if (pos.x > maxX)
        {
            // Clamping leaves moveSpeed untouched; it still decays normally while the camera rests
            // at the edge.
            pos.x = maxX;
        }
        else if (pos.x < minX)
        {
            pos.x = minX;
        }
        camera.transform.position = pos;

        var absSpeed = Mathf.Abs(moveSpeed);
        var sign = moveSpeed > 0 ? 1 : -1;
        if (absSpeed > 0) {
            // Example: speed -5, slow-down 20 and a 0.02 s frame give 5 - 0.4 = 4.6, which the
            // sign turns back into -4.6.
            absSpeed -= moveSlowDown * Time.deltaTime;
            if (absSpeed < 0)
            {
                absSpeed = 0;
            }
            moveSpeed = absSpeed * sign;
        }
        
    }

    /// <summary>
    /// 摄像机绕y轴的旋转角
    /// </summary>
    private float cameraRotY
    {
        // The limits are checked against this stored angle, not the transform's; it starts at 0.
        get { return _cameraRotY; }
        set
        {
            _cameraRotY = value;
            // Only yaw is replaced; the camera's other Euler angles are written back unchanged.
            var rotQuat = camera.transform.rotation;
            var angles = rotQuat.eulerAngles;
            angles.y = value;
            rotQuat.eulerAngles = angles;
            camera.transform.rotation = rotQuat;
        }
    }

    void UpdateRotate(float deltaX)
    {
        rotSpeed += deltaX * rotSensitivity;
            
        // Each assignment through the property writes the transform, so a clamped frame writes it
        // twice.
        cameraRotY -= rotSpeed * Time.deltaTime;
        if (cameraRotY > maxRotateY)
        {
            cameraRotY = maxRotateY;
        }
        else if (cameraRotY < minRotateY)
        {
            cameraRotY = minRotateY;
        }
        
        var absSpeed = Mathf.Abs(rotSpeed);
        var sign = rotSpeed > 0 ? 1 : -1;
        if (absSpeed > 0)
        {
            absSpeed -= rotSlowDown * Time.deltaTime;
            if (absSpeed < 0)
            {
                absSpeed = 0;
            }
            rotSpeed = absSpeed * sign;
        }
    }


    void InitCamera()
    {
        if (controlType == ControlType.Move)
        {
            camera.transform.position = new Vector3(defaultX, 0, -10);
        }
        else if (controlType == ControlType.Rotate)
        {
            camera.transform.rotation = Quaternion.identity;
        }
    }

    /// <summary>
    /// Restores the default pose: X at 0 for panning, or no rotation for turning.
    /// </summary>
    void ResetCamera()
    {
        if (controlType == ControlType.Move)
        {
            camera.transform.position = new Vector3(0, 0, -10);
        }
        else if (controlType == ControlType.Rotate)
        {
            camera.transform.rotation = Quaternion.identity;
        }
    }
}

/*
 * Drives an on-screen joystick that feeds two virtual axes registered with
 * CrossPlatformInputManager. OnEnable registers fresh axes and OnDisable removes them. Pointer
 * events move the stick image and write the axes, and Update lets the W, A, S and D keys write the
 * same axes. Start caches the RectTransforms and Images that the pointer handlers use, so no
 * pointer event may arrive before Start.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityStandardAssets.CrossPlatformInput;
using UnityEngine.UI;

public class VJoystick : MonoBehaviour, IPointerDownHandler, IPointerUpHandler, IDragHandler {

	public Canvas canvas;
	public Camera camera;
	public GameObject BackStick;
	public GameObject Stick;
	/// <summary>
	/// When false, each press moves the stick background under the pointer.
	/// </summary>
	public bool IsJoystickFixed;
	/// <summary>
	/// When true, releasing recentres the image but leaves the axes at their last dragged values.
	/// </summary>
	public bool IsReturnMove;
	/// <summary>
	/// When true, both images fade in on press and fade out on release.
	/// </summary>
	public bool IsFade;
	
	// [int]移動範囲*canvas基準で移動する距離
	public int MovementRange = 100;

	// [string]X軸設定値
	public string horizontalAxisName = "Horizontal";

	// [string]Y軸設定値
	public string verticalAxisName = "Vertical";

	// [Vector3]開始時位置;
	private Vector3 m_StartPosStick;

	// [Vector3]スティック背景開始位置
	private Vector3 m_StartPosBackStick;

	// [CrossPlatformInputManager.VirtualAxis]水平軸
	// InputManager設定変更を内部的に自動化する
	CrossPlatformInputManager.VirtualAxis m_HorizontalVirtualAxis;

	// [CrossPlatformInputManager.VirtualAxis]垂直軸
	// InputManager設定変更を内部的に自動化する
	CrossPlatformInputManager.VirtualAxis m_VerticalVirtualAxis;


	private RectTransform backStickRect;
	private RectTransform stickRect;
	private Image backStickImage;
	private Image stickImage;
	/// <summary>
	/// Multiplies screen pixels into canvas units; 1 when no camera is set.
	/// </summary>
	private float canvasScale;

	/// <summary>
	/// OnDrag passes the position clamped per axis to ±MovementRange, not the magnitude-clamped
	/// stick position, so a full diagonal drag reports (1, 1) while the image stays on the circle.
	/// </summary>
	private void UpdateVirtualAxes(Vector3 value)
	{
		 // m_StartPosStick is zero, so the axes equal value divided by MovementRange. For example,
		 // value (50, -30) with range 100 gives horizontal 0.5 and vertical -0.3.
		 Vector3 delta = m_StartPosStick - value;
		delta.y = -delta.y;
		delta /= MovementRange;
		m_HorizontalVirtualAxis.Update(-delta.x);
		m_VerticalVirtualAxis.Update(delta.y);
	}

	// ドラッグ中処理
	public void OnDrag(PointerEventData eventData)
	{
		// スティックの初期位置とスティックのローカル座標から座標を出す
		// スティックを中心にフリックした際の移動量を出す
		Vector3 delta = Vector3.zero;

		// カメラ込みの座標変換
		int uguDeltaX = (int)(eventData.position.x*canvasScale - backStickRect.anchoredPosition3D.x);

		// 移動制限
		uguDeltaX = Mathf.Clamp(uguDeltaX, -MovementRange, MovementRange);

		// スティックの移動量を正しい値に変換する
		delta.x = uguDeltaX;
		
		// カメラ込みの座標変換
		int uguDeltaY = (int)(eventData.position.y*canvasScale - backStickRect.anchoredPosition3D.y);

		// 移動制限
		uguDeltaY = Mathf.Clamp(uguDeltaY, -MovementRange, MovementRange);

		// スティックの移動量を正しい値に変換する
		delta.y = uguDeltaY;

		// スティックの初期位置ともらったイベントデータから補正値を出しスティックの移動量に加える
		Vector3 position = new Vector3( m_StartPosStick.x + delta.x, m_StartPosStick.y + delta.y, m_StartPosStick.z + delta.z );

		// Joystick画像の位置を操作スティックに合わせる
		stickRect.localPosition = Vector3.ClampMagnitude(position, MovementRange);
		// 各軸に値を入れる
		UpdateVirtualAxes(position);
	}

	// クリック開始時処理
	public void OnPointerDown(PointerEventData eventData)
	{
		// タッチした位置の座標が更新するモードならば
		if(!IsJoystickFixed)
		{
			// スティックの背景の位置をタッチした位置で更新する
			// The drag offset is measured from here, so a floating stick centres under the finger;
			// m_StartPosBackStick keeps the start position for Reset.
			backStickRect.anchoredPosition3D = eventData.position * canvasScale;
		}
		// フェードアウトするならば
		if(IsFade) 
		{
			// The third argument ignores Time.timeScale, so fades still run while the game is
			// paused. Fade in takes 0.1 s and fade out takes 0.5 s.
			backStickImage.CrossFadeAlpha(1f, 0.1f, true);
			stickImage.CrossFadeAlpha(1f, 0.1f, true);
		}
	}

	// クリックを離した際
	public void OnPointerUp(PointerEventData eventData)
	{
		// 操作スティックの位置を中央に戻す
		stickRect.localPosition = Vector3.zero;
		// Passing the zeroed position gives a zero delta, so both axes drop to 0.
		if(!IsReturnMove) 
		{
			UpdateVirtualAxes(stickRect.localPosition);
		}
		// フェードアウトするならば
		if(IsFade)
		{
			backStickImage.CrossFadeAlpha(0f, 0.5f, true);
			stickImage.CrossFadeAlpha(0f, 0.5f, true);
		}
	}

	void Start()
	{
		// スティックの背景とスティックから
		// RectTransformを参照として取得する
		backStickRect = BackStick.GetComponent<RectTransform>();
		stickRect = Stick.GetComponent<RectTransform>();

		//念の為取得しておく
		backStickImage = BackStick.GetComponent<Image>();
		stickImage = Stick.GetComponent<Image>();

		//スティックの背景とスティックの開始時位置の取得
		m_StartPosStick = Vector3.zero;
		// Saved so Reset can undo the moves a floating stick makes on press.
		m_StartPosBackStick = backStickRect.anchoredPosition3D;
		if(camera == null)
		{
			canvasScale = 1;
		}
		else
		{
			// Example: a canvas 720 units tall on a 1440-pixel screen gives 0.5, so a touch at y
			// 1000 maps to 500 canvas units.
			canvasScale = this.canvas.GetComponent<RectTransform>().rect.height / camera.pixelHeight;
		}
	}

	// 有効
	void OnEnable() { CreateVirtualAxes(); }

	// 無効
	void OnDisable()
	{
		// The axes are registered again with new objects on the next OnEnable.
		m_HorizontalVirtualAxis.Remove();
		m_VerticalVirtualAxis.Remove();
	}

	// 独自軸を生成しInputManagerへ登録 / 割り当て
	void CreateVirtualAxes()
	{
		// 水平軸仮想軸を生成
		m_HorizontalVirtualAxis = new CrossPlatformInputManager.VirtualAxis(horizontalAxisName);

		// 登録
		CrossPlatformInputManager.RegisterVirtualAxis(m_HorizontalVirtualAxis);

		// 垂直軸仮想軸を生成
		m_VerticalVirtualAxis = new CrossPlatformInputManager.VirtualAxis(verticalAxisName);

		// 登録
		CrossPlatformInputManager.RegisterVirtualAxis(m_VerticalVirtualAxis);

		if(camera == null)
		{
			canvasScale = 1;
		}
		else
		{
			// OnEnable runs before Start, so this sets canvasScale before the first pointer event;
			// Start recomputes it.
			canvasScale = this.canvas.GetComponent<RectTransform>().rect.height / camera.pixelHeight;
		}
	}

	// スティックをリセット
	public void Reset()
	{
		// Moves only the background back and zeroes the axes; the stick image is not moved.
		backStickRect.anchoredPosition3D = m_StartPosBackStick;
		m_HorizontalVirtualAxis.Update(0f);
		m_VerticalVirtualAxis.Update(0f);
	}

	void Update()
	{
		// While a key is held, it overwrites the axis every frame, replacing any drag value. If W
		// and S are both held, S wins because it is written later.
		if (Input.GetKey(KeyCode.W) )
		{
			m_VerticalVirtualAxis.Update(1f);
		}
		if (Input.GetKey(KeyCode.S) )
		{
			m_VerticalVirtualAxis.Update(-1f);
		}
		if (Input.GetKey(KeyCode.A) )
		{
			m_HorizontalVirtualAxis.Update(-1f);
		}
		if (Input.GetKey(KeyCode.D) )
		{
			m_HorizontalVirtualAxis.Update(1f);
		}
		
		// Releasing a key zeroes its axis even if the opposite key is still held. The held key
		// restores its value on the next frame.
		if (Input.GetKeyUp(KeyCode.W))
		{
			m_VerticalVirtualAxis.Update(0f);
		}
		if (Input.GetKeyUp(KeyCode.S))
		{
			m_VerticalVirtualAxis.Update(0f);
		}
		if (Input.GetKeyUp(KeyCode.A))
		{
			m_HorizontalVirtualAxis.Update(0f);
		}
		if (Input.GetKeyUp(KeyCode.D))
		{
			m_HorizontalVirtualAxis.Update(0f);
		}
	}

}

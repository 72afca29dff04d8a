/*
 * Turns the player view from keyboard axes or touch drags. Input adds to a target yaw and pitch
 * measured from the starting rotation. The targets are clamped to the PlayerLookLimit on the
 * PlayerPos object, and the rotation then eases toward them. Nothing moves until the play screen
 * reports the game started, or while LockMove(true) holds.
 */
using UnityEngine;

public class PlayerLook : MonoBehaviour
{
    public PlayScreenController PlayScreenCtrl;

    public UnityEngine.UI.Slider ZoomSlider;
    /// <summary>
    /// Finger id of the touch reserved for zooming; int.MinValue means no such touch.
    /// </summary>
    int ZoomTouchId = int.MinValue;

    private float PlayerYTargetAngle;
    private float PlayerXTargetAngle;

    private float OffsetX;
    private float OffsetY;

    private bool DontMove;

    PlayerLookLimit PlayerLimit;

    // Use this for initialization
    void Start()
    {
        // The starting rotation is kept as an offset, so target angles and limits are relative to
        // how the player was first placed.
        OffsetX = transform.rotation.eulerAngles.x;
        OffsetY = transform.rotation.eulerAngles.y;

        PlayerLimit = GameObject.FindGameObjectWithTag("PlayerPos").GetComponent<PlayerLookLimit>();
    }

    // Update is called once per frame
    void Update()
    {
        if (!PlayScreenCtrl.IsGameStarted || DontMove)
        { return; }

        if (Input.GetAxisRaw("Horizontal") != 0 || Input.GetAxisRaw("Vertical") != 0)
        {
            // About 100 degrees per second at full axis, divided by the zoom slider value so a
            // higher zoom turns more slowly; unscaled time keeps the speed independent of
            // Time.timeScale.
            PlayerYTargetAngle += Input.GetAxisRaw("Horizontal") * 100 * Time.unscaledDeltaTime / ZoomSlider.value;
            PlayerXTargetAngle -= Input.GetAxisRaw("Vertical") * 100 * Time.unscaledDeltaTime / ZoomSlider.value;
        }

        //Mobile
        if (Input.touches.Length > 0)
        {
            foreach (var touch in Input.touches)
            {
                if (touch.phase == TouchPhase.Began)
                {
                    // A touch that begins in the left fifth of the screen width becomes the zoom
                    // finger and is excluded from looking; a newer such touch replaces the stored
                    // id.
                    if (touch.position.x < Screen.width * .2f)
                    {
                        ZoomTouchId = touch.fingerId;
                    }
                }
                if (touch.phase == TouchPhase.Moved && touch.fingerId != ZoomTouchId)
                {
                    var touchDeltaPosition = touch.deltaPosition;
                    // A drag turns by 4 × its pixel delta × frame time, again divided by the zoom
                    // value.
                    PlayerYTargetAngle += touchDeltaPosition.x * 4 * Time.unscaledDeltaTime / (ZoomSlider.value);
                    PlayerXTargetAngle -= touchDeltaPosition.y * 4 * Time.unscaledDeltaTime / (ZoomSlider.value);
                }
                if (ZoomTouchId == touch.fingerId && (touch.phase == TouchPhase.Ended || touch.phase == TouchPhase.Canceled))
                {
                    // Releasing the zoom finger frees the reservation, so a later touch there can
                    // look or zoom again.
                    ZoomTouchId = int.MinValue;
                }
            }
        }

        /// the angle limit and turn

        /// for horizontal limiter
        if (PlayerYTargetAngle > PlayerLimit.right)
        {
            PlayerYTargetAngle = PlayerLimit.right;
        }
        // Yaw stays within [-left, right] and pitch within [-up, down]; e.g. with right = 30 a
        // target yaw of 45 becomes 30.
        if (PlayerYTargetAngle < PlayerLimit.left * -1)
        {
            PlayerYTargetAngle = PlayerLimit.left * -1;
        }

        /// for vertical limiter
        if (PlayerXTargetAngle > PlayerLimit.down)
        {
            PlayerXTargetAngle = PlayerLimit.down;
        }
        if (PlayerXTargetAngle < PlayerLimit.up * -1)
        {
            PlayerXTargetAngle = PlayerLimit.up * -1;
        }

        // The clamped angles are added to the starting offsets and approached by 3 × unscaled
        // frame time per frame, so the view trails smoothly behind the target.
        transform.rotation = Quaternion.Lerp(transform.rotation, Quaternion.Euler(PlayerXTargetAngle + OffsetX, PlayerYTargetAngle + OffsetY, 0), Time.unscaledDeltaTime * 3);
    }

    internal void LockMove(bool locked)
    {
        DontMove = locked;
    }
}

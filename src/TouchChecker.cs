/*
 * Detects a tap, a swipe or a two-finger pinch from Unity touch input, one frame at a time. It
 * keeps the last 30 single-touch samples in an array that shifts by one each frame. A tap is an
 * Ended touch that has a Began sample in that history within a 60-pixel square around it. A swipe
 * needs Moved in both the current and the previous sample. A pinch is a change of more than 10
 * pixels in the distance between two fingers. At most one callback fires per frame, in this
 * priority: tap, swipe, pinch-in, pinch-out. Its flag is then cleared.
 */
using UnityEngine;

public class TouchChecker : MonoBehaviour {

    public delegate void CallBack();

    /// <summary>
    /// This value serves both as the history length in frames and as the half-size, in pixels, of
    /// the square a tap must stay within.
    /// </summary>
    const int tapSpan = 30;

    /// <summary>
    /// Index 0 holds the newest sample. On frames without exactly one touch, index 0 is not
    /// overwritten and repeats index 1.
    /// </summary>
    private Touch[] touch = new Touch[tapSpan];

    public bool enable;

    // シングルタップ
    public bool isTapped { get; private set; }

    // スワイプ
    public bool isSwiped { get; private set; }

    // ピンチイン
    public bool isPinchedIn { get; private set; }

    // ピンチアウト
    public bool isPinchedOut { get; private set; }


    // シングルタップ事のコールバック
    public CallBack onTapped;

    // スワイプ事のコールバック
    public CallBack onSwiped;

    // ピンチイン事のコールバック
    public CallBack onPinchedIn;

    // ピンチアウト事のコールバック
    public CallBack onPinchedOut;

    public bool isPrevSwiped;
    public bool isPrevPinched;

    /// <summary>
    /// During onSwiped this holds the previous frame's position, except on the first swipe frame,
    /// when it equals the current one.
    /// </summary>
    public Vector2 prevTouchPos;
    public Vector2 prevTouchPos0;
    public Vector2 prevTouchPos1;

    void Start()
    {
        this.enable = true;
        isPrevSwiped = false;

        prevTouchPos = Vector2.zero;
        prevTouchPos0 = Vector2.zero;
        prevTouchPos1 = Vector2.zero;
    }

    void Update()
    {
        // While the checker is disabled, even the history stops shifting.
        if (!this.enable) return;

        for (int i = tapSpan - 1; i > 0; i--)
        {
            touch[i] = touch[i - 1];
        }

        if (Input.touchCount == 1)
        {
            touch[0] = Input.GetTouch(0);

            // ボタンを離したフレーム
            if (touch[0].phase == TouchPhase.Ended)
            {
                // For example, an end at (100, 200) accepts a Began sample with x from 70 to 130
                // and y from 170 to 230.
                var matchRange = new Rect(
                    touch[0].position.x - tapSpan,
                    touch[0].position.y - tapSpan,
                    (tapSpan * 2), (tapSpan * 2)
                );

                // The loop stops at the first matching Began sample in the history.
                foreach (var item in touch)
                {
                    // ボタンを押したフレーム
                    if (item.phase != TouchPhase.Began) continue;

                    // 判定範囲内にあったらタップと判定
                    if (matchRange.Contains(item.position))
                    {
                        this.isTapped = true;
                        this.isPrevSwiped = false;
                        this.isPrevPinched = false;

                        CommonFunc.Instance().debugLog("taped");
                        break;
                    }
                }
            }

            if (touch[0].phase == TouchPhase.Moved)
            {
                // At i = 0 the swipe is set, since touch[0] is Moved. At i = 1 it is cleared again
                // unless the previous sample was also Moved.
                for (int i = 0; i < 2; i++)
                {
                    if (touch[i].phase != TouchPhase.Moved)
                    {
                        this.isSwiped = false;
                        isPrevSwiped = false;
                        isPrevPinched = false;
                        break;
                    }

                    if (!isPrevSwiped)
                    {
                        prevTouchPos = touch[0].position;
                    }

                    this.isSwiped = true;
                    isPrevSwiped = true;
                    isPrevPinched = false;
                }
            }
        }
        else if (Input.touchCount == 2)
        {
            var touch0 = Input.touches[0];
            var touch1 = Input.touches[1];

            // On the first pinch frame the stored positions equal the current ones, so the
            // difference is 0 and nothing fires.
            if (!isPrevPinched)
            {
                prevTouchPos0 = touch0.position;
                prevTouchPos1 = touch1.position;
            }

            var directionTo0 = touch0.position - prevTouchPos0;
            var directionTo1 = touch1.position - prevTouchPos1;
            
            var touch00 = touch0.position - touch1.position;
            // Subtracting each finger's movement from its position gives the stored earlier
            // positions back. So diff is the current distance minus the stored distance.
            var touch01 = touch0.position - directionTo0 - (touch1.position - directionTo1);

            var diff = (touch00).magnitude - (touch01).magnitude;

            // For example, a stored distance of 200 and a current one of 185 give -15, which
            // counts as pinch-in. The stored positions change only when a pinch fires, so small
            // moves add up across frames until they pass 10.
            if (diff < -10)
            {
                isPinchedIn = true;
            }
            else if (diff > 10)
            {
                isPinchedOut = true;
            }

            isPrevSwiped = false;
            isPrevPinched = true;
        }
        else
        {
            isPrevSwiped = false;
            isPrevPinched = false;
        }

        // Only the first raised flag in this chain is handled and cleared this frame.
        if (isTapped)
        {
            if (this.onTapped != null)
            {
                this.onTapped();
            }
            isTapped = false;
        }
        else if (isSwiped)
        {
            if (this.onSwiped != null)
            {
                this.onSwiped();
            }
            isSwiped = false;
            // Storing the position after the callback lets the next frame's callback see this
            // frame's position.
            prevTouchPos = touch[0].position;
        }
        else if (isPinchedIn)
        {
            if (this.onPinchedIn != null)
            {
                this.onPinchedIn();
            }
            isPinchedIn = false;
            // Resetting both stored positions makes the next pinch measure from here.
            prevTouchPos0 = Input.touches[0].position;
            prevTouchPos1 = Input.touches[1].position;
        }
        else if (isPinchedOut)
        {
            if (this.onPinchedOut != null)
            {
                this.onPinchedOut();
            }
            isPinchedOut = false;
            prevTouchPos0 = Input.touches[0].position;
            prevTouchPos1 = Input.touches[1].position;
        }
    }
}

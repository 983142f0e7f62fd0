/*
 * Spawns a one-shot EffPush prefab, in world space through the EffCamera, wherever a finger lands
 * or moves. Init must run first, because it creates the touch list and finds the camera.
 * pushEffect compares the current touches with the stored list by fingerId and spawns an effect
 * for every touch not found at the same position.
 */
using UnityEngine;
using System.Collections.Generic;

public class EffManager : MonoBehaviour
{
    //---------------------------------------------------------------------------
    #region 非公開変数

    private List<Touch> touchs;
    private Camera effCamera;

    private float scale;

    #endregion
    //---------------------------------------------------------------------------
    #region 公開メソッド

    // Use this for initialization
	void Start () {
	
	}

    public void Init()
    {
        scale = 0f;
        touchs = new List<Touch>();

        GameObject gObj = GameObject.Find ("EffCamera");
        effCamera = gObj.GetComponent<Camera>();
    }
	
	// Update is called once per frame
	void Update () {
	}

    #endregion
    //---------------------------------------------------------------------------
    #region 非公開メソッド

    private void pushEffect()
    {
        if (Input.touches.Length > 0)
        {
            var gameData = AppFunc.Instance().getGameData();

            for (int i = 0; i < Input.touches.Length; i++)
            {
                Touch touch = Input.touches[i];

                bool isFlag = false;
                // Walks backward because entries are removed during the loop.
                for (int j = touchs.Count - 1; j >= 0; j--)
                {
                    if (touchs[j].fingerId == touch.fingerId)
                    {
                        //タッチ継続
                        if (touchs[j].position.x == touch.position.x && touchs[j].position.y == touch.position.y)
                        {
                            // The same finger at the same position keeps its entry and spawns
                            // nothing.
                            isFlag = true;
                            break;
                        }

                        //タッチの移動
                        touchs.RemoveAt(j);
                        continue;
                    }
                }

                //新規タッチ
                if (isFlag == false)
                {
                    touchs.Add(touch); //リストに追加

                    Vector3 pos = effCamera.ScreenToWorldPoint(new Vector3(touch.position.x, touch.position.y, 0));

                    GameObject newGameObject = (GameObject)Instantiate(Resources.Load("Prefab/EffPush"));
                    if (newGameObject)
                    {
                        newGameObject.transform.position = pos;

                        // Scales the prefab by 600 over the screen width; a prefab x scale of 1 on
                        // a width of 600 gives 1.
                        scale = newGameObject.transform.localScale.x / gameData.m_screenRect.width * 600f;
                        newGameObject.transform.localScale = new Vector3(scale, scale);

                        newGameObject.transform.parent = this.gameObject.transform;
                        // EffPush destroys the object after this single playback.
                        newGameObject.GetComponent<SsSprite>().PlayCount = 1; //一回だけ再生
                    }
                }
            }
        }
        else if (touchs.Count > 0)
        {
            // Forgets all fingers when none are touching, so the next touch counts as new.
            touchs.Clear();
        }
    }

    #endregion
}

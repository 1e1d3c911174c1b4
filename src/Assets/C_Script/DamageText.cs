/*
 * Shows a floating damage or heal number. Start picks a one-shot motion from moveType and
 * schedules self-destruction. BuffInstanse and DeBuffInstanse instead switch on a frame-counted
 * rise or fall that Update applies through the shared upCount.
 */
using UnityEngine;

public class DamageText : MonoBehaviour {

	//演出を判定させるための変数
	public int moveType;
	//回復時の色
	public Color healColor;

    //バフ演出
    private bool baffFlg = false;
    //デバフ演出
    private bool debuffFlg = false;
    //動く時間
    private int upCount = 60;

	// Use this for initialization
	void Start () {
		
		// Values other than 0, 1 and 2 set no velocity and schedule no removal.
		switch (moveType) {
		
		case 0:
            //飛び出していく
            float x = Random.Range(-0.25f, 0.25f);
                float y = Random.Range(1.0f, 1.25f);
                GetComponent<Rigidbody2D>().velocity = new Vector3(x, y, 0);

                //0.7秒後に消す
                Invoke("Destroy",0.7f);
			break;

		case 1:
			//ふわふわ上がっていく
			GetComponent<Rigidbody2D> ().gravityScale = 0;
			GetComponent<Rigidbody2D> ().velocity = new Vector2 (0, 0.7f);
			GetComponent<TextMesh> ().color = healColor;		
			Invoke("Destroy",1.0f);

			break;

        case (2):
            //ふわふわ上がっていく
            transform.position = new Vector3(transform.position.x, transform.position.y + 0.2f, transform.position.z);
            GetComponent<Rigidbody2D>().gravityScale = 0;
            GetComponent<Rigidbody2D>().velocity = new Vector2(0, 0.3f);
            GetComponent<TextMesh>().color = healColor;
            Invoke("Destroy", 1.5f);

            break;

		}
	}
	
	// Update is called once per frame
	void Update () {
      
        //バフ演出の上昇
        if(baffFlg)
        {
            // Example: the first frame uses 59, so at dt 0.0167 the step is 0.008*59*0.0167 ≈
            // 0.0079. After 60 frames the step is zero, so total travel depends on frame rate.
            upCount--;

            float value = (0.008f * upCount) * Time.deltaTime;

            if(upCount > 0)
            {
                gameObject.transform.position = new Vector3(gameObject.transform.position.x, gameObject.transform.position.y + value, 0);
            }
            else
            {
                gameObject.transform.position = new Vector3(gameObject.transform.position.x, gameObject.transform.position.y, 0);
            }
        }

        //デバフ演出の下降
        else if(debuffFlg)
        {
            // Same countdown with a larger factor, moving down; if both flags are set, only the
            // buff branch runs.
            upCount--;

            float value = (0.015f * upCount) * Time.deltaTime;

            if (upCount > 0)
            {
                gameObject.transform.position = new Vector3(gameObject.transform.position.x, gameObject.transform.position.y - value , 0);
            }
            else
            {
                gameObject.transform.position = new Vector3(gameObject.transform.position.x , gameObject.transform.position.y, 0);
            }
        }
    }

    //バフ演出
    public void BuffInstanse()
    {
        gameObject.transform.position = new Vector3(gameObject.transform.position.x, gameObject.transform.position.y, 0);
        baffFlg = true;
    }

    //デバフ演出
    public void DeBuffInstanse()
    {
        // Starts 0.15 higher so the fall begins above the spawn point.
        gameObject.transform.position = new Vector3(gameObject.transform.position.x, gameObject.transform.position.y + 0.15f, 0);
        debuffFlg = true;
    }

    /// <summary>
    /// Has no parameters so the Invoke calls above can reach it by name.
    /// </summary>
    private void Destroy()
    {
        Destroy(gameObject);
    }

}

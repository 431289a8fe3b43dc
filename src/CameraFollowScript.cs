/*
 * Eases the camera each frame toward the followed Transform plus an offset, then turns it to face
 * that Transform. The setters let other code change the offset and angles at run time.
 */
using UnityEngine;

public class CameraFollowScript : MonoBehaviour
{
    /// <summary>
    /// 相机看向物体的位置
    /// </summary>
    [SerializeField]
    public Transform playerTrans;
    /// <summary>
    /// 相机的角度
    /// </summary>
    [SerializeField]
    public Vector3 angles = new Vector3(60, 0, 0);
    [SerializeField]
    /// <summary>
    /// 相机的相对位置
    /// </summary>
    public Vector3 offset;

    Vector3 targetPos;

    float speed = 4f;

	// Use this for initialization
	void Start () {
		
	}

    /// <summary>
    /// 在所有Update和FixedUpdate结束后执行
    /// </summary>
    void LateUpdate()
    {
        targetPos = playerTrans.position + offset;
        // Lerp clamps its factor to 0..1, so at 60 fps it closes about 5% of the gap per frame
        // (0.0167 × 3 ≈ 0.05). The follow is therefore frame-rate dependent and snaps outright
        // when a frame lasts over a third of a second.
        transform.position = Vector3.Lerp(transform.position, targetPos, Time.deltaTime * 3f);
        transform.LookAt(playerTrans);
    }

    public void SetOffsetY(float y)
    {
        offset.y = y;
    }

    public void SetOffsetZ(float z)
    {
        offset.z = z;
    }

    public void SetAngleX(float ax)
    {
        angles.x = ax;
    }

   
}

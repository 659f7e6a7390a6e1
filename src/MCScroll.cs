/*
 * Keeps the camera's scroller at a distance behind the orbit pivot. The preferred distance comes
 * from the scroll wheel or a three-step zoom button. The camera is pulled in when rays from the
 * pivot toward the rig's collider points hit geometry, and the target mesh is hidden when the
 * camera gets very close. It reads and writes preferredDistance, scroller, rotationObject,
 * cameraColliders and collisionLayerMask on the MasterCamera fetched from the same object in
 * Awake, so that component must exist before Update runs. Death and respawn arrive as one-shot
 * flags that Update clears once handled.
 */
using System;
using UnityEngine;

[Serializable]
public class MCScroll : MonoBehaviour
{
    public float Speed = 0.5f;
    public float LimitInner;
    /// <summary>
    /// Added to LimitInner to form the nearest distance the wheel and zoom button aim for; with the
    /// default LimitInner of 0 this is 3.
    /// </summary>
    private float LimitInnerScroll = 3f;
    public float LimitOuter = 15f;
    public float CollisionBuffer = 5f;
    public float MeshHideDistance = 0.5f;
    public GameObject targetMesh;
    public ToggleDistance toggleDistance = new ToggleDistance();
    /// <summary>
    /// Which step the zoom button applies next: 3, then 2, then any other value, which wraps back
    /// to 3.
    /// </summary>
    private int zoomPoint = 3;
    [HideInInspector]
    public GameObject cam;
    public bool playerDied;
    private bool deathZoom;
    public bool playerRespawned;
    public GameObject ragdollBodyMesh;
    [HideInInspector]
    public bool activateFPS;
    private float setDistance;
    private MasterCamera mc;
    private float origMinAngle;
    private float origMaxAngle;
    private float origAngle;
    private bool restrictingAngle;
    private bool moveClose;
    /// <summary>
    /// Nearest collision hit this frame, reset to LimitOuter before the rays are cast.
    /// </summary>
    private float bufferDistance;
    public float scrollResetDelay = 1.5f;
    /// <summary>
    /// Time of the last frame a collision pulled the camera in; for scrollResetDelay seconds after
    /// it the camera eases back out slowly.
    /// </summary>
    private float lastScroll;

    public virtual void Awake()
    {
        mc = this.GetComponent("MasterCamera") as MasterCamera;
        cam = GameObject.Find("MC.Camera");
    }
    
    // Update is called once per frame
    public virtual void Update()
    {
        if (this.playerDied)
        {
          this.targetMesh = GameObject.Find(this.ragdollBodyMesh.name);
          this.deathZoom = true;
          this.setDistance = bufferDistance >= this.mc.preferredDistance ? this.mc.preferredDistance : this.bufferDistance;
          if (this.setDistance < 5f)
            this.setDistance = 5f;
          this.playerDied = false;
        }
        if (this.playerRespawned)
        {
          this.targetMesh = GameObject.Find("/Player/AstronautMesh");
          this.deathZoom = false;
          this.setDistance = 10f;
          this.mc.preferredDistance = 10f;
          this.playerRespawned = false;
        }
        if (!this.deathZoom)
        {
          // Zooming in is refused once the distance is below LimitInner plus LimitInnerScroll, so
          // with Speed 0.5 and defaults the last step goes from 3 to 2.5 and stops there.
          if (Input.GetAxis("Mouse ScrollWheel") > 0f && this.mc.preferredDistance >= (double) this.LimitInner + (double) this.LimitInnerScroll)
          {
            this.mc.preferredDistance -= this.Speed;
          }
          else
          {
            if (Input.GetAxis("Mouse ScrollWheel") < 0f)
            {
              if (this.mc.preferredDistance < this.LimitOuter)
              {
                this.mc.preferredDistance += this.Speed;
              }
            }
          }
          if (Input.GetButtonDown("Zoom"))
          {
            if (this.zoomPoint == 3)
            {
              // With defaults (LimitInner 0, LimitOuter 15) three presses give 7.5, then 3, then
              // 15.
              this.mc.preferredDistance = (this.LimitOuter - this.LimitInner) * 0.5f;
              --this.zoomPoint;
            }
            else
            {
              if (this.zoomPoint == 2)
              {
                this.mc.preferredDistance = this.LimitInner + this.LimitInnerScroll;
                --this.zoomPoint;
              }
              else
              {
                this.mc.preferredDistance = this.LimitOuter;
                this.zoomPoint = 3;
              }
            }
          }
          if (this.mc.preferredDistance < this.LimitInner)
            this.mc.preferredDistance = this.LimitInner;
        }
        else
        {
          // While the death zoom runs, input is ignored and the distance grows by 0.05 every
          // frame, so its pace depends on frame rate.
          if (this.deathZoom)
            this.mc.preferredDistance += 0.05f;
        }
        bool anyHit = false;
        float distance = 0.0f;
        Vector3 direction = new Vector3();
        RaycastHit hitInfo = new RaycastHit();
        this.bufferDistance = this.LimitOuter;
        // Casts a ray from the pivot toward each collider point, up to LimitOuter on the camera's
        // collision mask, keeping the shortest hit distance.
        for (int index = 0; index < mc.cameraColliders.Length; ++index)
        {
            distance = Vector3.Distance(this.mc.rotationObject.transform.position, this.mc.cameraColliders[index].transform.position);
            direction = this.mc.cameraColliders[index].transform.position - this.mc.rotationObject.transform.position;
            Debug.DrawRay(this.mc.rotationObject.transform.position, direction, Color.red);
            if (Physics.Raycast(this.mc.rotationObject.transform.position, direction, out hitInfo, this.LimitOuter, this.mc.collisionLayerMask))
            {
                if (this.bufferDistance > hitInfo.distance)
                    this.bufferDistance = hitInfo.distance;
                anyHit = true;
            }
        }
        // A hit only matters when it is nearer than the preferred distance; then the camera is
        // pulled to the hit and the slow easing delay restarts.
        if (anyHit && this.bufferDistance < this.mc.preferredDistance)
        {
            this.setDistance = this.bufferDistance;
            this.lastScroll = Time.time;
        }
        else
            this.setDistance = this.mc.preferredDistance;
        if (this.setDistance < this.LimitInner)
            this.setDistance = this.LimitInner;
        // First-person mode overrides every other distance, including the LimitInner floor.
        if (this.activateFPS)
            this.setDistance = this.toggleDistance.FPSDistance;
        // The scroller sits on negative local z, so z greater than -setDistance means the camera
        // is nearer than the target and eases outward. At z -3, target 10 and deltaTime 0.02, the
        // fast rate gives 3 + 7 × 0.08 = 3.56, so z becomes -3.56.
        if (this.mc.scroller.transform.localPosition.z > this.setDistance * -1f)
        {
            if (Time.time > (double) this.lastScroll + (double) this.scrollResetDelay)
            {
                float z = Mathf.Lerp(Mathf.Abs(this.mc.scroller.transform.localPosition.z), this.setDistance, 4f * Time.deltaTime) * -1f;
                var pos = this.mc.scroller.transform.localPosition;
                pos.z = z;
                this.mc.scroller.transform.localPosition = pos;
            }
            else
            {
                float z = Mathf.Lerp(Mathf.Abs(this.mc.scroller.transform.localPosition.z), this.setDistance, 0.2f * Time.deltaTime) * -1f;
                var pos = this.mc.scroller.transform.localPosition;
                pos.z = z;
                this.mc.scroller.transform.localPosition = pos;
            }
        }
        else
        {
            // A camera farther out than the target moves straight to it with no easing.
            var pos = this.mc.scroller.transform.localPosition;
            pos.z = this.setDistance * -1f;
            this.mc.scroller.transform.localPosition = pos;
        }
        // Deactivates the target mesh while the camera is within MeshHideDistance of the pivot (z
        // above -0.5 by default), and reactivates it beyond that.
        if (!this.playerDied && this.mc.scroller.transform.localPosition.z > this.MeshHideDistance * -1f)
        {
            this.targetMesh.active = false;
        }
        else
        {
            if (!this.playerDied)
                this.targetMesh.active = true;
        }
    }
}

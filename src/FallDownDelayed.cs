/*
 * Gives this object a delayed fall: it can spawn a child trigger box the size of its BoxCollider,
 * offset below it (above when inverted). It then adds a RigidBodyActivatorDelayed to that child,
 * or to this object, aimed at this transform.
 */
using UnityEngine;

public class FallDownDelayed : MonoBehaviour {
	
	public bool isInverted;
	public bool CreateFakeColliderOnStart = true;
	public float FallDownDelay = 1.5f;
	public float TransformYToMultiplyCollider = 2;
	// Use this for initialization
	void Awake () {
		GameObject goToUse = null;
		if (CreateFakeColliderOnStart)
		{
			// This object must have a BoxCollider when CreateFakeColliderOnStart is set, because
			// its size sets both the child's offset and the child's trigger size.
			BoxCollider thisCollider = GetComponent(typeof(BoxCollider)) as BoxCollider;
			GameObject extraCollider = new GameObject();
			extraCollider.transform.parent = this.transform;
			if(isInverted){
				
				// The offset is the collider height times the multiplier: size.y 1 with multiplier
				// 2 gives y 2 here, and -2 in the non-inverted branch.
				extraCollider.transform.localPosition= new Vector3(0,thisCollider.size.y*TransformYToMultiplyCollider,0);
			}
			else{
				
				extraCollider.transform.localPosition= new Vector3(0,-1*thisCollider.size.y*TransformYToMultiplyCollider,0);
			}
			extraCollider.transform.localRotation = Quaternion.identity;
			goToUse = extraCollider;
			
			BoxCollider col = extraCollider.AddComponent(typeof(BoxCollider)) as BoxCollider;
			col.center = new Vector3(0f,0f,0f);
			col.size =  thisCollider.size ;
			col.isTrigger = true;
		}
		if(goToUse == null){goToUse = this.gameObject;}
		RigidBodyActivatorDelayed tr = goToUse.AddComponent(typeof(RigidBodyActivatorDelayed)) as RigidBodyActivatorDelayed;
		tr.TimeToDelay = FallDownDelay;
		tr.parentGameObject = this.transform;
	}

}

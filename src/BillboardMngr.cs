/*
 * Singleton that turns scene billboards toward the camera: Load collects the direct children of
 * two named group objects and caches the main camera, LateUpdate gives every collected child one
 * shared rotation per group, and Unload empties the lists and drops the camera. The XYZ group
 * fully faces the camera, while the XY group only turns about the vertical axis.
 */
using System.Collections.Generic;
using UnityEngine;

class BillboardMngr
{
    private static BillboardMngr _this = new BillboardMngr();
    public static BillboardMngr GetInstance()
    {
        return _this;
    }

	public const string BILLBOARD_XYZ_GROUP_NAME = "billboard_xyz_group";
	public const string BILLBOARD_XY_GROUP_NAME = "billboard_xy_group";
	
	private Camera camera;
	private List< Transform > transXYZList = new List<Transform> (128);
	private List< Transform > transXYList = new List<Transform> (128);
	
	public void Load()
	{
		GameObject grpXYZ = SceneMngr.GetInstance().FindSceneObj( BILLBOARD_XYZ_GROUP_NAME );
		if( grpXYZ != null )
		{
			Transform transXYZ = grpXYZ.transform;
			Transform[] transChilds = grpXYZ.GetComponentsInChildren<Transform>();
			foreach( Transform t in transChilds )
			{
				// GetComponentsInChildren also returns the group itself and deeper descendants;
				// the parent check keeps only direct children.
				if( t.parent != transXYZ ){
					continue;
				}
				
				transXYZList.Add( t );
            }
        }
		
		GameObject grpXY = SceneMngr.GetInstance().FindSceneObj( BILLBOARD_XY_GROUP_NAME );
		if( grpXY != null )
		{
			Transform transXY = grpXY.transform;
			Transform[] transChilds = grpXY.GetComponentsInChildren<Transform>();
			foreach( Transform t in transChilds )
			{
				if( t.parent != transXY ){
					continue;
				}
				
				transXYList.Add( t );
			}
		}
		
		camera = Camera.main;
	}
	
	public void Unload()
	{
		transXYZList.Clear();
		transXYList.Clear();
		camera = null;
	}
	
	public void LateUpdate()
	{
		if( camera == null )
		{
			return;
		}
		
		// Two points on the ray through the screen centre, 20 and 10 units out; v - v0 points back
		// toward the camera, so LookRotation turns each object's forward to face it.
		Vector3 v0 = camera.ViewportToWorldPoint( new Vector3( 0.5f, 0.5f, 20.0f ) );
		Vector3 v = camera.ViewportToWorldPoint( new Vector3( 0.5f, 0.5f, 10.0f ) );
		
		Quaternion rotXYZ = Quaternion.LookRotation( ( v - v0 ).normalized );
		// Zeroing y flattens that direction, so the XY rotation is yaw only.
		v0.y = 0.0f;
		v.y = 0.0f;
		
		Quaternion rotXY = Quaternion.LookRotation( ( v - v0 ).normalized );
		
		for( int i = 0; i < transXYZList.Count; ++i )
		{
			transXYZList[ i ].rotation = rotXYZ;
		}
		
		for ( int i = 0; i < transXYList.Count; ++i )
		{
			transXYList[ i ].rotation = rotXY;
		}
	}
}

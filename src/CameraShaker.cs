/*
 * Shakes the camera by following a loaded camera_shaker model. Load creates the model once under
 * the model root and finds two of its camera transforms. Modify updates the model and adds each
 * transform's movement since the first Modify to the source and target positions, and Unload
 * destroys the model.
 */
using UnityEngine;

class CameraShaker : CameraModifier
{
    private Transform sourceTrans = null;
    private Transform targetTrans = null;
    private Vector3 sourceBase = Vector3.zero;
    private Vector3 targetBase = Vector3.zero;

    public Model camera { get; private set; }

    public void Load()
    {
        if (camera == null)
        {
            camera = new Model("camera_shaker");
            camera.LoadSync();
            camera.agentObj.transform.parent = ModelMngr.GetInstance().root;
        }

        sourceTrans = camera["Camera001"];
        targetTrans = camera["Camera001.Target"];
    }

    public void Unload()
    {
        if (camera != null)
        {
            camera.Destroy();
            camera = null;
        }
        sourceTrans = null;
        targetTrans = null;
    }

    public override void Modify(Quaternion sourceRot, ref Vector3 sourcePos, ref Vector3 targetPos, ref Vector3 upPos)
    {
        if (camera == null || sourceTrans == null || targetTrans == null)
        {
            return;
        }

        camera.Update();

        // Zero bases mean none have been captured yet. Unload does not reset them, so a later Load
        // keeps the first captured bases.
        if (sourceBase == Vector3.zero && targetBase == Vector3.zero)
        {
            sourceBase = sourceTrans.position;
            targetBase = targetTrans.position;
        }
        sourcePos += (sourceTrans.position - sourceBase);
        targetPos += (targetTrans.position - targetBase);
    }
}

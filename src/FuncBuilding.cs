/*
 * Drives one clickable building in a scene. Load looks up the building's scene objects by name,
 * collects every material and Animation under it, and finds an optional name board with a spot
 * child and a center transform. Collide lets a caller pick the nearest building along a ray by
 * passing a running distance. Highlight swaps the outline colour and width on the collected
 * materials and cross-fades the selected clip. Update fades the name board by where its center
 * sits on screen. The other calls do nothing until Load has found the objects, and Unload drops
 * the references and empties the lists.
 */
using UnityEngine;
using System.Collections.Generic;

class FuncBuilding
{
    // ------------------------

    public const string KEYWORD_COLOR                   = "outlineColor";
    /// <summary>
    /// Material property names that Highlight writes on every collected material, in both its on
    /// and off branches.
    /// </summary>
    public const string KEYWORD_WIDTH                   = "outlineWidth";

    /// <summary>
    /// Clip names looked up on each Animation; Load sets the layer and wrap mode only on states
    /// whose names match exactly.
    /// </summary>
    public const string ANIM_NAME_BASE                  = "stand";
    public const string ANIM_NAME_SELECTED              = "stand_02";

    /// <summary>
    /// Putting the selected clip on a higher layer than the looping base clip lets it play over the
    /// base while it runs, with the base loop carrying on underneath.
    /// </summary>
    public const int    ANIM_LAYER_BASE                 = 0;
    public const int    ANIM_LAYER_SELECTED             = 1;

    /// <summary>
    /// Seconds of cross-fade used when Highlight(true) starts the selected clip.
    /// </summary>
    public const float  ANIM_FADE_TIME                  = 0.2f;
        
    // ------------------------

    public Color
        DEFAULT_COLOR                                   = Color.black;
    /// <summary>
    /// Has no initializer, so it starts at 0f; Highlight(false) writes this width back to every
    /// material.
    /// </summary>
    public float
        DEFAULT_WIDTH;
    
    public Color
        HIGHLIGHT_COLOR                                 = new Color(1.0f,0.925f,0.5f);
    public float
        HIGHLIGHT_WIDTH                                 = 0.1f;

    // ------------------------

    public FuncBuilding ( string _name,string sound )
    {
        // All scene references start null, so Collide, ShowSpot and Update do nothing until Load
        // finds the objects.
        this.name                                       = _name;
        this.soundWav                                   = sound;
        this.collider                                   = null;
        this.nameBoardCollider                          = null;
        this.nameBoardMtrl                              = null;
        this.nameBoardTrans                             = null;
        this.nameBoardSpotRender                        = null;
        this.nameBoardSpotMat                           = null;
    }

    // ------------------------
    
    public string
        name
    { get; private set; }

    public string
        soundWav;
    
    // ------------------------

    public MeshCollider
        collider
    { get; private set; }
    
    /// <summary>
    /// BoxCollider that Load adds to the name board; Collide tests it before the building's mesh
    /// collider.
    /// </summary>
    private Collider
        nameBoardCollider;

    private Material
        nameBoardMtrl;
    
    /// <summary>
    /// Renderer of the board's spot child; Load disables it, and only ShowSpot turns it back on.
    /// </summary>
    private  Renderer
        nameBoardSpotRender;

    private Material
        nameBoardSpotMat;
    
    /// <summary>
    /// Transform whose screen position sets the name board's alpha in Update.
    /// </summary>
    private Transform
        nameBoardTrans;

    // ------------------------

    private List<Material>
        mtrlList                                        = new List<Material>(64);
    /// <summary>
    /// Holds every Animation under the building, including ones with neither named clip; Highlight
    /// plays only on those that have the selected clip.
    /// </summary>
    private List<Animation>
        animList                                        = new List<Animation>(64);

    // ------------------------

    public void
    Load ()
    {
        GameObject obj                                  = SceneMngr.GetInstance().FindSceneObj ( "scene_group/" + name );
        GameObject collider                             = SceneMngr.GetInstance().FindSceneObj ( "scene_group/colloder/" + name + "_collider" );
        // Both the building and its collider object must exist, or Load returns here with empty
        // lists and a null collider, leaving the building inert.
        if ( obj == null || collider == null )
        {
            return;
        }
        
        Renderer[]
        renderers                                       = obj.GetComponentsInChildren<Renderer>();
        foreach ( Renderer r in renderers )
        {
            // Renderer.materials hands back this renderer's own material instances, so outline
            // edits in Highlight change this building only and not a shared asset.
            foreach ( Material m in r.materials )
            {
                this.mtrlList.Add ( m );
            }
        }
        
        Animation[]
        animations                                      = obj.GetComponentsInChildren<Animation>();
        foreach ( Animation a in animations )
        {
            foreach ( AnimationState s in a )
            {
                if ( s.name == FuncBuilding.ANIM_NAME_BASE )
                {
                    s.layer                             = FuncBuilding.ANIM_LAYER_BASE;
                    s.wrapMode                          = WrapMode.Loop;
                }
                else
                if ( s.name == FuncBuilding.ANIM_NAME_SELECTED )
                {
                    s.layer                             = FuncBuilding.ANIM_LAYER_SELECTED;
                    s.wrapMode                          = WrapMode.Once;
                }
            }
            // Only Animations that carry the base clip start looping now; the rest are still
            // stored so Highlight can reach them.
            if ( a.GetClip ( FuncBuilding.ANIM_NAME_BASE ) != null )
            {
                a.Play ( FuncBuilding.ANIM_NAME_BASE );
            }
            this.animList.Add ( a );
        }

        // GetComponent returns null if the collider object has no MeshCollider, and Collide then
        // skips the mesh test.
        this.collider                                   = collider.GetComponent<MeshCollider> ();
        
        GameObject go0                                  = SceneMngr.GetInstance().FindSceneObj ( "billboard_xy_group/" + name + "_billboard" );
        if ( go0 != null )
        {
            this.nameBoardCollider                      = go0.AddComponent<BoxCollider> ();
            Renderer r0                                 = go0.GetComponent<Renderer> ();
            if ( r0 != null )
            {
                this.nameBoardMtrl                      = r0.material;
            }
            // Transform.Find with a plain name searches direct children only; if no spot child is
            // found, ShowSpot and the spot fade are skipped.
            Transform t                                 = go0.transform.Find ( name + "_dian" );
            if ( t != null )
            {
                this.nameBoardSpotRender                = t.GetComponent<Renderer> ();
                if ( this.nameBoardSpotRender != null )
                {
                    this.nameBoardSpotMat               = this.nameBoardSpotRender.material;
                    this.nameBoardSpotRender.enabled    = false;
                }
            }
        }

        GameObject go1                                  = SceneMngr.GetInstance().FindSceneObj ( "scene_group/home_center/" + name + "_center" );
        if ( go1 != null )
        {
            this.nameBoardTrans                         = go1.transform;
        }
    }

    /// <summary>
    /// Clearing the lists lets a later Load refill them without doubling entries; the spot renderer
    /// and spot material references are not reset here.
    /// </summary>
    public void
    Unload ()
    {
        this.nameBoardCollider                          = null;
        this.nameBoardMtrl                              = null;
        this.nameBoardTrans                             = null;

        this.collider                                   = null;
    
        this.mtrlList.Clear ();
        this.animList.Clear ();
    }

    /// <summary>
    /// dist carries the nearest hit so far across all tested buildings, and a hit counts only if it
    /// is strictly closer. Example: with dist 10, a board hit at 4 sets dist to 4 and returns true,
    /// and a later building whose mesh is hit at 6 then returns false. The board is tested first,
    /// so when it wins, the mesh is not tested.
    /// </summary>
    public bool
    Collide ( Ray ray,ref float dist )
    {
        RaycastHit hit;
        if ( this.nameBoardCollider != null && this.nameBoardCollider.Raycast ( ray,out hit,float.MaxValue ) && dist > hit.distance )
        {
            dist                                        = hit.distance;
            return true;
        }
        if ( this.collider != null && this.collider.Raycast ( ray,out hit,float.MaxValue ) && dist > hit.distance )
        {
            dist                                        = hit.distance;
            return true;
        }
        return false;
    }
    
    /// <summary>
    /// Switching off restores the default outline but does not stop the selected clip; because Load
    /// gave it WrapMode.Once, it stops at its end. QueueMode.PlayNow starts the fade immediately
    /// instead of waiting for clips already playing.
    /// </summary>
    public void
    Highlight ( bool highlight )
    {
        if ( highlight )
        {
            foreach ( Material m in this.mtrlList )
            {
                m.SetColor ( FuncBuilding.KEYWORD_COLOR,this.HIGHLIGHT_COLOR );
                m.SetFloat ( FuncBuilding.KEYWORD_WIDTH,this.HIGHLIGHT_WIDTH );
            }
            foreach ( Animation a in this.animList )
            {
                if ( a.GetClip ( FuncBuilding.ANIM_NAME_SELECTED ) != null )
                {
                    a.CrossFadeQueued ( FuncBuilding.ANIM_NAME_SELECTED,ANIM_FADE_TIME,QueueMode.PlayNow );
                }
            }
        }
        else
        {
            foreach ( Material m in this.mtrlList )
            {
                m.SetColor ( FuncBuilding.KEYWORD_COLOR,this.DEFAULT_COLOR );
                m.SetFloat ( FuncBuilding.KEYWORD_WIDTH,this.DEFAULT_WIDTH );
            }
        }
    }
    
    public void
    ShowSpot ( bool show )
    {
        if ( this.nameBoardSpotRender != null )
        {
            this.nameBoardSpotRender.enabled = show;
        }
    }
    
    public void
        Update ()
    {
        if ( this.nameBoardMtrl != null && this.nameBoardTrans != null )
        { 
            const float CENTER_X = 0.5f;
            const float FADE_WIDTH = 0.143f;

            // Viewport x runs from 0 to 1 across the main camera's view; Camera.main must exist
            // while a name board is loaded.
            Vector3 pt = Camera.main.WorldToViewportPoint(this.nameBoardTrans.position);
            // Alpha stays 1 while the center's viewport x is within 0.143 of the middle, then
            // falls linearly to 0 over the next 0.143. Example: x = 0.7 gives (0.2 - 0.143) /
            // 0.143 ≈ 0.4, so a ≈ 0.6; x at or beyond 0.786, or at or below 0.214, gives 0.
            float a = 1.0f - Mathf.Min (Mathf.Max(Mathf.Abs(pt.x - CENTER_X) - FADE_WIDTH,0.0f) / FADE_WIDTH,1.0f);
            this.nameBoardMtrl.SetFloat ("alpha",a);
            // The spot's alpha is refreshed only while the spot is visible, so after
            // ShowSpot(true) it picks up the board's value on the next Update.
            if ( this.nameBoardSpotRender != null && this.nameBoardSpotRender.enabled && this.nameBoardSpotMat != null )
            {
                this.nameBoardSpotMat.SetFloat ("alpha",a);
            }
        }
    }
}

using System.Collections.Generic;

/// <summary>
/// Keeps the units drawn into UI textures: AddUnit builds one, RemoveUnit destroys it, and every
/// kept unit is updated once a frame.
/// </summary>
class SUIRenderTextureMngr
{
    private static SUIRenderTextureMngr instance = null;

    public static SUIRenderTextureMngr GetInstance()
    {
        if (instance == null)
        {
            instance = new SUIRenderTextureMngr();
        }
        return instance;
    }

    private List<SUIRenderTextureUnit> unitList = new List<SUIRenderTextureUnit>();

    public void Load()
    {
        unitList.Clear();
    }

    public void Unload()
    {
        SUIRenderTextureUnit[] units = unitList.ToArray();
        unitList.Clear();
        for (int i = 0; i < units.Length; ++i)
        {
            units[i].Destroy();
        }
    }

    /// <summary>
    /// The unit is kept even when its build fails; it then stays not valid and shows nothing.
    /// </summary>
    public T AddUnit<T>(string param) where T : SUIRenderTextureUnit, new()
    {
        T unit = new T();
        unit.Build(param);
        unitList.Add(unit);
        return unit;
    }

    public void RemoveUnit(SUIRenderTextureUnit unit)
    {
        if (unitList.Remove(unit))
        {
            unit.Destroy();
        }
    }

    // A unit's callbacks may add or remove units, so a copy is walked and removed ones skipped.
    public void Update()
    {
        SUIRenderTextureUnit[] units = unitList.ToArray();
        for (int i = 0; i < units.Length; ++i)
        {
            if (unitList.Contains(units[i]))
            {
                units[i].Update();
            }
        }
    }

    public void LateUpdate()
    {
        SUIRenderTextureUnit[] units = unitList.ToArray();
        for (int i = 0; i < units.Length; ++i)
        {
            if (unitList.Contains(units[i]))
            {
                units[i].LateUpdate();
            }
        }
    }
}

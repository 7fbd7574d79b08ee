using UnityEngine;

public class Unit : ScriptableObject
{
    [SerializeField]
    private UnitProperty[] _UnitProperties;
    
    public string GetExtensionWithIndex(int id)
    {
        // Lookup is by array position, not by the Id field. Ids past the end reuse the last entry:
        // with 3 entries, id 7 gives entry 2. A negative id or an empty array throws.
        return (id < _UnitProperties.Length) ? _UnitProperties[id].Extension : _UnitProperties[_UnitProperties.Length-1].Extension;
    }


    [System.Serializable]
    private struct UnitProperty
    {
        public int Id;
        public string Extension;
    }

}

using UnityEngine;

public class Unit : ScriptableObject
{
    [SerializeField]
    private UnitProperty[] _UnitProperties;
    
    public string GetExtensionWithIndex(int index)
    {
        // Lookup is by array position, not by the Id field. Indexes past the end reuse the last entry:
        // with 3 entries, index 7 gives entry 2. A negative index or an empty array throws.
        return (index < _UnitProperties.Length) ? _UnitProperties[index].Extension : _UnitProperties[_UnitProperties.Length-1].Extension;
    }


    [System.Serializable]
    private struct UnitProperty
    {
        public int Id;
        public string Extension;
    }

}

/*
 * Pools copies of the _TransSpread prefab under this object. PlaySpreadObj activates the first
 * inactive copy, or instantiates and activates a new one when none is free. Start must run before
 * PlaySpreadObj, because _TransLists is created there.
 */
using System.Collections.Generic;
using UnityEngine;


public class SpreadManager : Singleton<SpreadManager>
{
    [SerializeField]
    private Transform _TransSpread;
    private List<Transform> _TransLists;

    public void Start() {
        _TransLists = new List<Transform>();
    }

    public void PlaySpreadObj() {
        Transform trans = null;
        for (int i = 0; i < _TransLists.Count; i++) {
            if (!_TransLists[i].gameObject.activeSelf) {
                trans = _TransLists[i];
                break;
            }
        }

        // A null here means every pooled copy is active, so the pool grows by one and has no upper
        // bound.
        if (object.ReferenceEquals(null, trans)) {
            GameObject copyprefab = GameObject.Instantiate(_TransSpread.gameObject, transform);
            copyprefab.gameObject.SetActive(true);
            _TransLists.Add(copyprefab.transform);
        }
        else {
            trans.gameObject.SetActive(true);
        }
    }
}

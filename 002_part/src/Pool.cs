/*
 * Creates MaxObject Fish in Awake as children of this object and marks them all free. Ready then
 * hands out the first free one and marks it taken, and FreePool frees them all.
 */
using UnityEngine;

public sealed class Pool : MonoBehaviour {
    public Fish FishPrefab;
    public int MaxObject;
    private Fish[] _fishArr;
	
    private void Awake () {
        _fishArr = new Fish[MaxObject];
        for (int i = 0; i < _fishArr.Length; i++) {
            _fishArr [i] = Instantiate (FishPrefab) as Fish;
            _fishArr [i].transform.parent = this.transform;
        }
        FreePool ();
    }
    
    /// <summary>
    /// Scans from the start of the array. When every fish is taken, or MaxObject is 0, it logs a
    /// warning and returns null.
    /// </summary>
    public Collider Ready (params object[] arg) {
        foreach (Fish fish in _fishArr) {
            if (fish.Free) {
                fish.Free = false;
                return fish.Ready (arg);
            }
        }
        Debug.LogWarning ("There is no free Fish " + gameObject.name, gameObject);
        return null;
    }
    
    public void FreePool () {
        foreach (Fish fish in _fishArr) {
            fish.Free = true;
        }
    }
}

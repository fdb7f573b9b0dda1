/*
 * Hands out pooled fish from one flat array split into consecutive ranges, one per prefab type,
 * with sizes from MaxObject. ReadyElementFish returns the index that a caller later passes to
 * FreeElementFish.
 */
using UnityEngine;

public class ElementsPool : MonoBehaviour 
{
	public FishPlaceHolder[] FishPrefabsArr;
	public int[] MaxObject;
	public GameObject[] FishArr;

	int[]	_fishStartIndexArr;
	int[]	_fishLastArr;

	Transform[]	_fishTrArr;

	void Start()
	{
		_fishStartIndexArr = new int[ MaxObject.Length ];
		_fishLastArr = new int[ MaxObject.Length ];

		_fishStartIndexArr[0] = 0;
		_fishLastArr[0] = MaxObject[0];
		for (int i = 1; i < FishPrefabsArr.Length; i++) 
		{
			// With MaxObject {3, 2, 4}, the starts are 0, 3 and 5 and the exclusive ends are 3, 5
			// and 9.
			_fishStartIndexArr[i] = _fishStartIndexArr[i-1] + MaxObject[i-1];
			_fishLastArr[i] = _fishStartIndexArr[i] + MaxObject[i];
		}	


		_fishTrArr = new Transform[ FishArr.Length ];
		for (int i = 0; i < _fishTrArr.Length; i++)
		{		
			_fishTrArr[i] = FishArr[i].transform;
		}
	}

	public int ReadyElementFish( int id, Vector3 pos, Quaternion rot )
	{		
		for (int i = _fishStartIndexArr[id]; i < _fishLastArr[id]; i++) 
		{
			if( FishArr[i] == null )
				Debug.Break();
			
			// The first inactive slot in the range is reused; -1 is returned when every slot is in
			// use.
			if( !FishArr[ i ].active )
			{				
				_fishTrArr[ i ].position = pos;
				_fishTrArr[ i ].rotation = rot;
				FishArr[ i ].SetActiveRecursively( true );

				return i;
			}
		}
		
		Debug.LogWarning( "There is no free Fish "+id+" "+FishPrefabsArr[ id ]);
		return -1;
	}

	public void FreeElementFish( int index )
	{
		FishArr[ index ].SetActiveRecursively( false );
	}

	public void FreeAll()
	{
		for (int i = 0; i < FishArr.Length; i++)
		{
			if( FishArr[i].active )
				FishArr[i].SetActiveRecursively(false);
		}
	}
}

using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Fixed-size object pool; items are never added after Create and NewItem returns null when all are
/// in use.
/// </summary>
public class MemoryPool : System.IDisposable, IEnumerable
{
	Item[] table;

	public IEnumerator GetEnumerator ()
	{
		if (table == null)
		{
			yield break;
		}
		
		int length = table.Length;
		
		// 재활용되지 않는 객체만 보낸다.
		for (int i = 0; i < length; ++i)
		{
			Item item = table [i];
			
			if (item.active)
			{
				// 결과를 돌려주고 멈춘다
				// 다음번에 호출되면 다음줄부터 실행한다
				yield return item.gameObject;
			}
		}
	}

	public void Create(Object original, int count)
	{
		// Requires a GameObject named "Enemys" in the scene; it parents every pool, including
		// shadows.
		Transform pGameobjectTransform = GameObject.Find ("Enemys").transform;
		
		// Calling Create again destroys the previous objects first.
		Dispose();

		//계수만큼 초기화
		table = new Item[count];    //기억장소크기 = count
		
		for (int i = 0; i < count; i++)
		{
			// 전달 받은 원본으로 부터 사본을 생성한다
			Item item = new Item();
			item.active = false;
			item.gameObject = Object.Instantiate (original) as GameObject; //새로운 게임오브젝트를 만든다
			item.gameObject.transform.parent = pGameobjectTransform;
			item.gameObject.SetActive(false);
			
			// 생성 후 풀에 담는다
			table[i] = item;
		}
	}
	
	public GameObject NewItem()
	{
		if (table == null)
		{
			// Create를 호출하지 않은 상태
			return null;
		}
		
		int length = table.Length;
		
		// 사용중이지 않은 객체를 찾아서 돌려준다
		for (int i = 0; i < length; ++i)
		{
			Item item = table [i];
			
			// Linear scan returns the first free slot, so cost grows with pool size.
			if (!item.active)
			{
				item.active = true;
				item.gameObject.SetActive(true);
				return item.gameObject;
			}
		}
		
		return null;
	}
	
	// 전달 받은 객체를 사용중이지 않는 상태로 만든다
	public void RemoveItem (GameObject gameObject)
	{
		if (table == null || gameObject == null)
		{
			return;
		}

		int length = table.Length;

		// 함수의 인자로 전달된 객체를 찾는다
		for (int i = 0; i < length; ++i)
		{
			Item item = table [i];
			
			// Objects not owned by this pool are ignored.
			if (item.gameObject == gameObject)
			{
				item.active = false;

				gameObject.SetActive(false);

				break;
			}
		}
	}

	// 오브젝트 재활용 설정 해제
	public void ClearItem ()
	{
		if (table == null)
		{
			return;
		}
		
		int length = table.Length;

		for (int i = 0; i < length; ++i)
		{
			Item item = table [i];
			
			if (item == null)
			{
				continue;
			}

			if (item.active)
			{
				item.active = false;
				item.gameObject.SetActive(false);
			}
		}
	}
	
	// 오브젝트 풀 해제
	public void Dispose ()
	{
		if (table == null)
		{
			return;
		}

		int length = table.Length;

		for (int i = 0; i < length; ++i)
		{
			Item item = table [i];
			
			// Destroys objects even if active; callers must drop references afterwards.
			Object.Destroy(item.gameObject);
		}

		table = null;
	}
	
	class Item
	{
		public bool active;
		public GameObject gameObject;
	}
}

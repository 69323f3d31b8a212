/*
 * Keeps tip objects instantiated from one prefab under a parent transform. m_TipsObjList records
 * every object the pool created, and m_FreeObjList holds those that are inactive and ready. GetOne
 * takes from the free list and creates one more when it is empty. FreeOne resets an object and
 * puts it back.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class BubbleTipsPool
{
	public BubbleTipsPool(GameObject itemPreb, Vector3 initPos, Transform parentTran, int initCount)
	{
		m_TipsObjList = new List<GameObject>();
		m_FreeObjList = new List<GameObject>();

		m_ItemPreb = itemPreb;
		m_ParentTran = parentTran;
		m_InitPos = initPos;

		InitItem(initCount);
	}

	public GameObject GetOne()
	{
		if (m_FreeObjList.Count == 0)
		{
			// The pool grows by one on demand, so GetOne has an object to return even when all are
			// in use.
			InitItem(1);
		}

		var obj = m_FreeObjList[0];
		m_FreeObjList.RemoveAt(0);
		obj.SetActive(true);

		return obj;
	}

	public void FreeOne(GameObject obj)
	{
		// Objects the pool did not create are ignored.
		if (m_TipsObjList.Contains(obj))
		{
			var tipText = obj.GetComponentInChildren<Text>();
			if (tipText != null)
			{
				tipText.text = string.Empty;
				obj.SetActive(false);
				obj.transform.localPosition = m_InitPos;
				m_FreeObjList.Add(obj);
			}
			else
			{
				// An object with no Text child is dropped from the pool and destroyed instead of
				// being reused.
				m_TipsObjList.Remove(obj);
				Object.Destroy(obj);
			}
		}
	}


	#region Private

	private void InitItem(int count)
	{
		if (count < 0) return;

		for (var i = 0; i < count; i++)
		{
			var itemObj = Object.Instantiate(m_ItemPreb);
			itemObj.transform.SetParent(m_ParentTran);
			itemObj.transform.localPosition = m_InitPos;
			itemObj.transform.localScale = Vector3.one;
			itemObj.SetActive(false);

			m_TipsObjList.Add(itemObj);

			// This only warns; creation goes on past 100.
			if (m_TipsObjList.Count > 100)
			{
				Debug.LogWarning("BubbleTipsPool capacity is above 100 !");
			}

			m_FreeObjList.Add(itemObj);
		}
	}

	#endregion


	#region Memeber Variable

	private readonly List<GameObject> m_FreeObjList;

	private readonly Vector3 m_InitPos;

	private readonly GameObject m_ItemPreb;

	private readonly Transform m_ParentTran;

	private readonly List<GameObject> m_TipsObjList;

	#endregion
}

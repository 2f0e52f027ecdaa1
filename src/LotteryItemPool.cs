/*
 * Keeps a pool of GameObjects per ItemType, one list for each enum value. initPool and resetPool
 * rebuild the dictionary with an empty list per type and must run before any other call, since the
 * rest index the dictionary directly and would throw for a missing key. getItem and takeItem
 * remove from the front of a list, while addPool and putItem append to its end.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class LotteryItemPool : MonoBehaviour
{
	/// <summary>
	/// Numbering starts at 1, so no pooled type has the value 0.
	/// </summary>
	public enum ItemType
	{
		D4_D3_D2 = 1,
		COLOK_JITU2,
		COLOK_BEBAS,
		COLOK_BEBAS_2D,
		COLOK_NAGA,
		SHIO,
		TENGAH_TEPI,
		DASAR,
		D5050,
		SILANG_HOMO,
		KEMBANG_KEMPIS,
		KOMBINASI,
		Money,
		Title
	}


	public Dictionary<ItemType, List<GameObject>> allPool = new Dictionary<ItemType, List<GameObject>>();

	/// <summary>
	/// 清空
	/// </summary>
	public void clearPool()
	{
		foreach (var item in this.allPool.Values)
		{
			item.Clear();
		}
	}

	public void initPool()
	{
		allPool.Clear();
		foreach (LotteryItemPool.ItemType item in System.Enum.GetValues(typeof(LotteryItemPool.ItemType)))
		{
			this.allPool.Add(item, new List<GameObject>());
		}
	}

	public void addPool(GameObject obj, LotteryItemPool.ItemType type)
	{
		allPool[type].Add(obj);
	}

	public void resetPool()
	{
		allPool.Clear();
		foreach (LotteryItemPool.ItemType item in System.Enum.GetValues(typeof(LotteryItemPool.ItemType)))
		{
			this.allPool.Add(item, new List<GameObject>());
		}
	}

	/// <summary>
	/// 清空
	/// </summary>
	public void clearAll()
	{
		foreach (var item in allPool.Values)
		{
			item.Clear();
		}
	}

	/// <summary>
	/// Returns null when that type's list is empty, so callers must create a new object in that
	/// case.
	/// </summary>
	public GameObject getItem(LotteryItemPool.ItemType type)
	{
		GameObject item = null;
		if (allPool[type].Count > 0)
		{
			item = allPool[type][0];
			allPool[type].RemoveAt(0);
		}
		return item;
	}

	public void putItem(GameObject obj, LotteryItemPool.ItemType type)
	{
		allPool[type].Add(obj);
	}

	public void refreshPool()
	{

	}

	public void updatePool()
	{

	}

	public GameObject takeItem(LotteryItemPool.ItemType type)
	{
		GameObject item = null;
		if (allPool[type].Count > 0)
		{
			item = allPool[type][0];
			allPool[type].RemoveAt(0);
		}
		return item;
	}
}

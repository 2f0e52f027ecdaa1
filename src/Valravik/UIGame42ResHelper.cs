/*
 * Hands out inspector-assigned sprite arrays through a static Instance set in Awake, so callers
 * reach it only after the object wakes, and a later instance replaces an earlier one.
 */
using UnityEngine;

namespace Valravik
{
	internal class UIGame42ResHelper : MonoBehaviour
	{
		internal static UIGame42ResHelper Instance { get; private set; }

		[SerializeField] private Sprite[] m_CardPoint;
		[SerializeField] private Sprite[] m_LackPoint;

		[SerializeField] private Sprite[] mEmojAllSpriteLists;

		[SerializeField] private Sprite[] m_CardOpenSpt;

		private void Awake()
		{
			Instance = this;
		}
		
		internal Sprite[] GetEmojAllSpriteLists()
        {
            return mEmojAllSpriteLists;
		}

        internal Sprite[] GetCardOpenSpt()
        {
            return m_CardOpenSpt;
        }

		/// <summary>
		/// Points are 1-based: point 3 returns m_CardPoint[2]; zero, negative or past-end points
		/// return null.
		/// </summary>
		internal Sprite GetPointCardSpt(int point)
		{
			if (m_CardPoint.Length == 0)
			{
				return null;
			}
			if (point <= 0 || point > m_CardPoint.Length)
			{
				return null;
			}
			return m_CardPoint[point - 1];
		}
		
		/// <summary>
		/// Positions are 0-based, unlike GetPointCardSpt; any position outside the array gives
		/// null.
		/// </summary>
		internal Sprite GetPointLackSpriteByPos(int pos)
		{
			if (m_LackPoint.Length == 0)
			{
				return null;
			}
			if (pos < 0 || pos >= m_LackPoint.Length)
			{
				return null;
			}
			return m_LackPoint[pos];
		}
	}
}

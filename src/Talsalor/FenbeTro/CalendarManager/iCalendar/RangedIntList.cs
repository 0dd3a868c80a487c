/*
 * Copies unsigned values from any of four kinds of native ordered list into a managed list, and
 * remembers an allowed range for values added later. Each native constructor walks its list from
 * the head through each node's next pointer and appends the node data in order. It then sets the
 * bounds by list kind: 0 to 23, 0 to 59, 0 to 60, or 1 to 12. Only AddInt checks the bounds.
 * Values read from native memory, and values passed to the inherited Add, are not checked.
 */
using System;
using System.Collections.Generic;
using iCalendar;
using ValueRecordList = NativeBlock;
using ParameterRecordList = NativeBlock;
using PointerNodeChain = NativeBlock;

namespace Talsalor.FenbeTro.CalendarManager.iCalendar
{
	[System.Reflection.DefaultMember("Item")]
	public class RangedIntList : List<uint>
	{
		/// <summary>
		/// These are inclusive bounds, used only by AddInt.
		/// </summary>
		private uint m_Min, m_Max;

		public unsafe RangedIntList(PropertyOrderedList* pIntegerList)
		{
			__POSITION* Temp = pIntegerList->m_OList.pHead;
			if (Temp != null)
			{
				do
				{
					NativeBlock.CNode* pNode = (NativeBlock.CNode*)Temp;
					Temp = pNode->pNext;
					this.Add(pNode->Data);
				}
				while (Temp != null);
			}
			m_Min = 0;
			m_Max = 23;
		}

		public unsafe RangedIntList(ValueOrderedList* pIntegerList)
		{
			__POSITION* Temp = pIntegerList->m_OList.pHead;
			if (Temp != null)
			{
				do
				{
					ValueRecordList.CNode* pNode = (ValueRecordList.CNode*)Temp;
					Temp = pNode->pNext;
					this.Add(pNode->Data);
				}
				while (Temp != null);
			}
			m_Min = 0;
			m_Max = 59;
		}
		public unsafe RangedIntList(ComponentOrderedList* pIntegerList)
		{
			__POSITION* Temp = pIntegerList->m_OList.pHead;
			if (Temp != null)
			{
				do
				{
					PointerNodeChain.CNode* pNode = (PointerNodeChain.CNode*)Temp;
					Temp = pNode->pNext;
					this.Add(pNode->Data);
				}
				while (Temp != null);
			}
			m_Min = 0;
			m_Max = 60;
		}

		public unsafe RangedIntList(ParameterOrderedList* pIntegerList)
		{
			__POSITION* Temp = pIntegerList->m_OList.pHead;
			if (Temp != null)
			{
				do
				{
					ParameterRecordList.CNode* pNode = (ParameterRecordList.CNode*)Temp;
					Temp = pNode->pNext;
					this.Add(pNode->Data);
				}
				while (Temp != null);
			}
			m_Min = 1;
			m_Max = 12;
		}

		/// <summary>
		/// The arguments are cast to uint, so a min of -1 becomes 4294967295.
		/// </summary>
		public RangedIntList(Int32 min, Int32 max)
		{
			m_Min = (uint)min;
			m_Max = (uint)max;
		}

		public void AddInt(uint number)
		{
			// With bounds of 1 to 12, AddInt(0) and AddInt(13) throw an exception carrying the
			// parameter name and the value, while AddInt(12) is appended.
			if (number < m_Min) throw new ArgumentOutOfRangeException("number", number, "RangedIntList::Add");
			if (number > m_Max) throw new ArgumentOutOfRangeException("number", number, "RangedIntList::Add");
			this.Add(number);
		}

		private void AddRange(IEnumerable<uint> p)
		{
		}
	}
}

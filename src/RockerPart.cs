/*
 * Drives one draggable piece that moves a whole cell at a time on a grid of m_RowCount by
 * m_ColCount cells, each m_OffsetDis units apart. Init records the start cell and position. While
 * dragging, the piece follows the pointer and, once past a small threshold, locks to the dominant
 * axis. On release it either tweens back to the cell it started from or steps one cell. After a
 * step it updates its row and column, recomputes the m_Min/m_Max bounds it inherits from DragBase,
 * and passes the new cell index and the settle tween to m_Lock.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using DG.Tweening;
/// <summary>
/// 摇杆部分
/// </summary>
public class RockerPart : DragBase {
	/// <summary>
	/// 锁
	/// </summary>
	public LockRockerBase m_Lock;
	public int m_RowCount = 3;
	public int m_ColCount = 3;
	/// <summary>
	/// 移动偏移距离
	/// </summary>
	public int m_OffsetDis = 100;
	/// <summary>
	/// 当前的行索引
	/// </summary>
	public int m_NowRowIndex = 1;
	/// <summary>
	/// 当前的列索引
	/// </summary>
	public int m_NowColIndex = 1;
	/// <summary>
	/// 触发器
	/// </summary>
	[HideInInspector]
	internal Image m_Trigger;
	/// <summary>
	/// 最小移动距离
	/// </summary>
	private float m_MinMoveDis;
	/// <summary>
	/// 移动速度
	/// </summary>
	private float m_MoveSpeed;

	private int m_DefaultRowIndex;
	private int m_DefaultColIndex;
	/// <summary>
	/// 默认位置
	/// </summary>
	protected Vector2 m_DefaultPos;
	/// <summary>
	/// 区域位置
	/// </summary>
	private Vector2 m_RegionPos;
	/// <summary>
	/// 初始化摇杆部分
	/// </summary>
	public override void Init() {
		base.Init();
		// Both values derive from the cell size: with m_OffsetDis 100 the tween speed is 200 units
		// per second, and a drag must pass 15 units to count as a move.
		m_MoveSpeed = m_OffsetDis * 2f;
		m_MinMoveDis = m_OffsetDis * 0.15f;
		//默认位置
		m_RegionPos = m_DefaultPos = m_trans.anchoredPosition;
		//记录默认索引
		m_DefaultRowIndex = m_NowRowIndex;
		m_DefaultColIndex = m_NowColIndex;
		// Init must run before any drag, since the drag handlers use m_Trigger.
		m_Trigger = GetComponent<Image>();
		CalculateMinMax();
	}
	/// <summary>
	/// 当开始拖动时
	/// </summary>
	/// <param name="eventData">事件数据</param>
	public override void OnBeginDrag(PointerEventData eventData) {
		base.OnBeginDrag(eventData);
		m_RegionPos = m_trans.anchoredPosition;
		// The piece stops taking raycasts until its release tween finishes, so no new drag can
		// start on it mid-move.
		m_Trigger.raycastTarget = false;
	}
	/// <summary>
	/// 当拖动时
	/// </summary>
	/// <param name="eventData">事件数据</param>
	public override void OnDrag(PointerEventData eventData) {
		base.OnDrag(eventData);
		Vector2 localVec = m_NowPos - m_RegionPos;
		float distanceX = Mathf.Abs(localVec.x), distanceY = Mathf.Abs(localVec.y);
		//判断是否假设行或列，使其锁定移动
		if (distanceX > m_MinMoveDis || distanceY > m_MinMoveDis) {
			//优先级为x轴
			if (distanceX > distanceY) {
				m_NowPos.y = m_RegionPos.y;
			}
			else {
				m_NowPos.x = m_RegionPos.x;
			}
		}
		m_trans.anchoredPosition = m_NowPos;
	}
	/// <summary>
	/// 当结束拖动时
	/// </summary>
	/// <param name="eventData">事件数据</param>
	public override void OnEndDrag(PointerEventData eventData) {
		Vector2 localVec = m_NowPos - m_RegionPos;
		float distanceX = Mathf.Abs(localVec.x), distanceY = Mathf.Abs(localVec.y);
		//判断是水平还是垂直移动
		if (distanceX > distanceY) {
			//判断是否移动成功
			if (distanceX < m_MinMoveDis) {
				//退回原处
				var tweener = m_trans.DOAnchorPos(m_RegionPos, distanceX / m_MoveSpeed);
				tweener.OnComplete(()=>{
				m_Trigger.raycastTarget = true;
			});
			}
			else {
				//判断正负
				if (localVec.x > 0) {
					//移动到下一格
					m_NowColIndex++;
					m_RegionPos.x += m_OffsetDis;
				}
				else {
					//移动到上一格
					m_NowColIndex--;
					m_RegionPos.x -= m_OffsetDis;
				}
				//回弹动画
				var tweener = m_trans.DOAnchorPos(m_RegionPos, (m_OffsetDis - distanceX) / m_MoveSpeed);
				tweener.OnComplete(()=>{
					m_Trigger.raycastTarget = true;
				});
				//计算当前位置所在格子的区域(最大值与最小值)
				CalculateMinMax();
				//提示锁,添加新的锁
				//计算格子的索引
				int index = m_NowColIndex + m_NowRowIndex * m_ColCount;
				m_Lock.AddMyKey(index, tweener);
			}
		}
		else {
			//判断是否移动成功
			if (distanceY < m_MinMoveDis) {
				//退回原处
				var tweener = m_trans.DOAnchorPos(m_RegionPos, distanceY / m_MoveSpeed);
				tweener.OnComplete(()=>{
					m_Trigger.raycastTarget = true;
				});
			}
			else {
				//注意行索引为从上往下(递增)
				//判断正负
				if (localVec.y > 0) {
					//移动到上一格
					m_NowRowIndex--;
					m_RegionPos.y += m_OffsetDis;
				}
				else {
					//移动到下一格
					m_NowRowIndex++;
					m_RegionPos.y -= m_OffsetDis;
				}
				//回弹动画
				var tweener = m_trans.DOAnchorPos(m_RegionPos, (m_OffsetDis - distanceY) / m_MoveSpeed);
				tweener.OnComplete(()=>{
					m_Trigger.raycastTarget = true;
				});
				//计算当前位置所在格子的区域(最大值与最小值)
				CalculateMinMax();
				//提示锁,添加新的锁
				//计算格子的索引
				int index = m_NowColIndex + m_NowRowIndex * m_ColCount;
				m_Lock.AddMyKey(index, tweener);
			}
		}
	}
	/// <summary>
	/// 重置摇杆
	/// </summary>
	public void ResetRocker() {
		// Restores the start cell and position recorded by Init, without a tween.
		m_trans.DOKill();
		m_Trigger.raycastTarget = true;
		m_NowColIndex=m_DefaultColIndex;
		m_NowRowIndex=m_DefaultRowIndex;
		m_trans.anchoredPosition=m_RegionPos=m_DefaultPos;
		CalculateMinMax();
	}
	/// <summary>
	/// 计算范围
	/// </summary>
	private void CalculateMinMax() {
		// Bounds reach one cell beyond the current one on each side, but not past the grid edge; y
		// runs opposite to the row index, so a lower row extends m_Min.y downward.
		m_Max = m_Min = m_RegionPos;
		//判断列索引(活动范围)
		//最大列索引
		if (m_NowColIndex < m_ColCount - 1) { m_Max.x += m_OffsetDis; }
		//最小列索引
		if (m_NowColIndex > 0) { m_Min.x -= m_OffsetDis; }
		//判断行索引(活动范围)
		//最大行索引
		if (m_NowRowIndex < m_RowCount - 1) { m_Min.y -= m_OffsetDis; }
		//最小行索引
		if (m_NowRowIndex > 0) { m_Max.y += m_OffsetDis; }
	}
}

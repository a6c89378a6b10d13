/*
 * Drives one piece of a sliding-block puzzle on m_BagPop.m_Checkerboard, a bool grid indexed x 0–3
 * and y 0–4, where true marks a free cell and y grows downward. OnBeginDrag reads the free
 * neighbours for the piece's shape and widens m_Min and m_Max by one cell toward each open side.
 * OnDrag clamps the pointer to that box and locks motion to one axis once it passes 5 units.
 * OnEndDrag picks one direction, frees the cells the piece leaves, claims the cells it enters,
 * updates m_NowPosX and m_NowPosY, and snaps exactly one m_interval from the drag start.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class HeroChess : DragBase, IEndDragHandler
{

	/// <summary>
	/// Holds the shared m_Checkerboard; every piece reads and writes the same grid, so a stale cell
	/// here wrongly blocks or admits other pieces.
	/// </summary>
	public M7BoxLock m_BagPop;

	public Vector2 m_RegionPos;

	//X,Y 记录了 每个小棋子的有利于移动的点位
	//用以规范化位置信息
	public int m_RegionX;

	public int m_RegionY;

	//0 是张绣
	//1 是曹操
	//2是 上手战马骑士和灰色战马骑士

	public int m_Type;

	//方块每次移动的距离
	public int m_interval = 48;

	/// <summary>
	/// Grid column of the piece's top-left cell; two-column pieces also occupy m_NowPosX + 1.
	/// </summary>
	public int m_NowPosX ;

	public int m_NowPosY ;

	//四个方向的开关，新移动前，先插入检测代码来判定
	private bool m_CanMoveLeft = false;

	/// <summary>
	/// These flags are set only in OnBeginDrag and read in OnEndDrag, so a drop uses the neighbours
	/// seen when the drag began.
	/// </summary>
	private bool m_CanMoveRight = false;

	private bool m_CanMoveUp = false;

	private bool m_CanMoveDown = false;

	//我自己本地的初始位置，是为了通过减法判定曹操方块移动的方向，这样就会出现偏移死角的情况，需要处理
	private Vector2 m_Pos;

	public override void OnBeginDrag(PointerEventData eventData)
	{
		base.OnBeginDrag(eventData);
		//注意 开局 第四行（是指最下的）前两格和后两格中间是空格的，不代表是空格，而是无法点击的，六个最下的棋子，除非加空格在当前版上不具有操作行
		m_CanMoveLeft = m_CanMoveRight = m_CanMoveDown = m_CanMoveUp= false;

		// m_Min and m_Max start at the current position, so a blocked side leaves a zero-width
		// range and the clamp in OnDrag holds the piece there. Moving up raises y in UI space but
		// lowers the grid row.
		m_NowPos = m_Pos = m_Min = m_Max = m_trans.anchoredPosition;
		// Cells held per type: 0 is one column by two rows, (x,y) and (x,y+1); 1 is 2×2; 2 is two
		// columns by one row, (x,y) and (x+1,y); 3 is a single cell. Each bound test keeps the
		// probed cell inside x 0–3 and y 0–4.
		switch (m_Type)
		{
		//张绣
		case 0:
			int lowerY = m_NowPosY + 1;
			//探索左侧
			if (m_NowPosX > 0)
			{
				int nextX = m_NowPosX - 1;
				if (m_BagPop.m_Checkerboard[nextX, m_NowPosY] && m_BagPop.m_Checkerboard[nextX, lowerY])
				{
					m_Min.x -= m_interval;
					m_CanMoveLeft = true;
				}
			}

			//探索右侧
			if (m_NowPosX < 3)
			{
				int nextX = m_NowPosX + 1;
				if (m_BagPop.m_Checkerboard[nextX, m_NowPosY] && m_BagPop.m_Checkerboard[nextX, lowerY])
				{
					m_Max.x += m_interval;
					m_CanMoveRight = true;
				}
			}

			//探索上方
			if (m_NowPosY > 0)
			{
				int nextY = m_NowPosY - 1;
				if (m_BagPop.m_Checkerboard[m_NowPosX, nextY])
				{
					m_Max.y += m_interval;
					m_CanMoveUp = true;

				}

			}

			//探索下方
			if (m_NowPosY < 3)
			{
				// The cell below a two-row piece is y + 2, so y < 3 keeps the probe within row 4.
				int nextY = m_NowPosY + 2;
				if (m_BagPop.m_Checkerboard[m_NowPosX, nextY])
				{
					m_Min.y -= m_interval;
					m_CanMoveDown = true;
				}
			}
			break;
		//曹操
		case 1:

			int rightX = m_NowPosX + 1;
			lowerY = m_NowPosY + 1;
			//探索左侧
			if (m_NowPosX > 0)
			{
				int nextX = m_NowPosX - 1;
				if (m_BagPop.m_Checkerboard[nextX, m_NowPosY] && m_BagPop.m_Checkerboard[nextX, lowerY])
				{
					m_Min.x -= m_interval;
					m_CanMoveLeft = true;
				}
			}

			//探索右侧 ,给的2，避免逻辑判定无法修改
			if (m_NowPosX < 2)
			{
				// Two-column pieces probe x + 2 on the right, and x < 2 keeps that probe within
				// column 3.
				int nextX = m_NowPosX + 2;
				if (m_BagPop.m_Checkerboard[nextX, m_NowPosY] && m_BagPop.m_Checkerboard[nextX, lowerY])
				{
					m_Max.x += m_interval;
					m_CanMoveRight = true;
				}				
			}

			//探索上方
			if (m_NowPosY > 0)
			{
				int nextY = m_NowPosY - 1;
				if (m_BagPop.m_Checkerboard[m_NowPosX, nextY] && m_BagPop.m_Checkerboard[rightX, nextY])
				{
					m_Max.y += m_interval;
					m_CanMoveUp = true;

				}

			}

			//探索下方,
			if (m_NowPosY < 3)
			{
				int nextY = m_NowPosY + 2;
				if (m_BagPop.m_Checkerboard[m_NowPosX, nextY] && m_BagPop.m_Checkerboard[rightX, nextY])
				{
					m_Min.y -= m_interval;
					m_CanMoveDown = true;
				}						
			}
			break;
		//战马骑士
		case 2:
			rightX = m_NowPosX + 1;

			//探索左侧
			if (m_NowPosX > 0)
			{
				int nextX = m_NowPosX - 1;
				if (m_BagPop.m_Checkerboard[nextX, m_NowPosY])
				{
					m_Min.x -= m_interval;
					m_CanMoveLeft = true;
				}
			}

			//探索右侧 ,给的2，避免逻辑判定无法修改
			if (m_NowPosX < 2)
			{
				int nextX = m_NowPosX + 2;
				if (m_BagPop.m_Checkerboard[nextX, m_NowPosY])
				{
					m_Max.x += m_interval;
					m_CanMoveRight = true;
				}
				
			}

			//探索上方
			if (m_NowPosY > 0)
			{
				int nextY = m_NowPosY - 1;
				if (m_BagPop.m_Checkerboard[m_NowPosX, nextY] && m_BagPop.m_Checkerboard[rightX, nextY])
				{
					m_Max.y += m_interval;
					m_CanMoveUp = true;

				}

			}

			//探索下方,
			if (m_NowPosY < 4)
			{
				// One-row pieces probe y + 1, so they may sit on row 4 and still check downward
				// while y < 4.
				int nextY = m_NowPosY + 1;
				if (m_BagPop.m_Checkerboard[m_NowPosX, nextY] && m_BagPop.m_Checkerboard[rightX, nextY])
				{
					m_Min.y -= m_interval;
					m_CanMoveDown = true;
				}
				
			}
			break;
		//小兵
		case 3:
				//探索左侧
			if (m_NowPosX > 0)
			{
				int nextX = m_NowPosX - 1;
				if (m_BagPop.m_Checkerboard[nextX, m_NowPosY])
				{
					m_Min.x -= m_interval;
					m_CanMoveLeft = true;
				}
			}

			//探索右侧
			if (m_NowPosX < 3)
			{
				int nextX = m_NowPosX + 1;
				if (m_BagPop.m_Checkerboard[nextX, m_NowPosY])
				{
					m_Max.x += m_interval;
					m_CanMoveRight = true;
				}
				
			}

			//探索上方
			if (m_NowPosY > 0)
			{
				int nextY = m_NowPosY - 1;
				if (m_BagPop.m_Checkerboard[m_NowPosX, nextY])
				{
					m_Max.y += m_interval;
					m_CanMoveUp = true;

				}
			}

			//探索下方,
			if (m_NowPosY < 4)
			{
				int nextY = m_NowPosY + 1;
				if (m_BagPop.m_Checkerboard[m_NowPosX, nextY])
				{
					m_Min.y -= m_interval;
					m_CanMoveDown = true;
				}			}
			break;
		}
	}


	public override void OnDrag(PointerEventData eventData)
	{
		//点击+ 鼠标绝对值点击位置 = 移动终点，奇怪它的点击位置不管用了，我用增量解决了
		m_NowPos += eventData.delta;
		// Each frame's delta accumulates into m_NowPos, and the clamp caps travel at one
		// m_interval toward open sides.
		m_NowPos.x = Mathf.Clamp(m_NowPos.x, m_Min.x, m_Max.x);
		m_NowPos.y = Mathf.Clamp(m_NowPos.y, m_Min.y, m_Max.y);

		//差值
		Vector2 moved = m_trans.anchoredPosition - m_Pos;
		float distanceX = Mathf.Abs(moved.x);
		float distanceY = Mathf.Abs(moved.y);

		// The axis test uses the position set on the previous frame. Example: after the piece was
		// left 12 right and 2 up of m_Pos, distanceX wins and only x follows the pointer, with y
		// pinned to m_Pos.y.
		if (distanceX < 5 && distanceY < 5)
		{
			m_trans.anchoredPosition = m_NowPos;
		}
		else
		{
			//应当不会出现相同的值的情况
			if (distanceX > distanceY)
			{
				m_trans.anchoredPosition = new Vector2(m_NowPos.x, m_Pos.y);
			}
			else
			{
				m_trans.anchoredPosition = new Vector2(m_Pos.x, m_NowPos.y);
			}
		}
	}

	public override void OnEndDrag(PointerEventData eventData)
	{
		// This is the offset from the drag start. Under 5 units on both axes the drop counts as a
		// tap, and the piece snaps back without touching the board.
		Vector2 moved = m_trans.anchoredPosition - m_Pos;
		float distanceX = Mathf.Abs(moved.x);
		float distanceY = Mathf.Abs(moved.y);

		//移动距离太小，放弃
		if (distanceX < 5 && distanceY < 5)
		{
			m_trans.anchoredPosition = m_Pos;
			return;
		}

		//检查是否可以移动
		bool CheckLeft = false; bool CheckRight = false; bool CheckUp = false; bool CheckDown = false;
		// At most one Check flag ends up true: the dominant axis is tried first, by sign, and the
		// other axis only if that way is closed. A zero offset counts as up or right, since only
		// negative values select down or left.
		if (distanceX > distanceY)
		{
			//左右比较
			if (moved.x < 0)
			{
				//检查左移动
				CheckLeft = m_CanMoveLeft;
			}
			else
			{
				//检查右移动
				CheckRight = m_CanMoveRight;
			}

			if (!CheckLeft && !CheckRight)
			{
				if (moved.y < 0)
				{
					//检查向下移动
					CheckDown = m_CanMoveDown;
				}
				else
				{
					//检查向上移动
					CheckUp = m_CanMoveUp;
				}
			}
		}
		else
		{
			//上下比较
			if (moved.y < 0)
			{
				//检查向下移动
				CheckDown = m_CanMoveDown;
			}
			else
			{
				//检查向上移动
				CheckUp = m_CanMoveUp;
			}

			if (!CheckDown && !CheckUp)
			{
				if (moved.x < 0)
				{
					//检查左移动
					CheckLeft = m_CanMoveLeft;
				}
				else 
				{
					//检查右移动
					CheckRight = m_CanMoveRight;
				}	
			}

		}

		// Each branch frees the cells the piece vacates, shifts its index, then marks the cells it
		// now covers. Example: type 1 at (1,0) moving down frees (1,0) and (2,0), moves to row 1
		// and claims (1,2) and (2,2).
		switch (m_Type)
		{
			//张绣
		case 0:
			if (CheckLeft)
			{

				//将初始点标记为true，将终点标记为false（在X轴方向）
				m_BagPop.m_Checkerboard[m_NowPosX, m_NowPosY + 1] = m_BagPop.m_Checkerboard[m_NowPosX, m_NowPosY] = true;

				//棋子向左移动下一个目标
				m_NowPosX--;

				//和本地棋盘逻辑点匹配，暂时保留
				m_BagPop.m_Checkerboard[m_NowPosX, m_NowPosY + 1] = m_BagPop.m_Checkerboard[m_NowPosX, m_NowPosY] = false;

				//纠正图形移动
				m_trans.anchoredPosition = new Vector2(m_Pos.x - m_interval, m_Pos.y);
				return;
			}
			if (CheckRight)
			{
				//将初始点标记为true，将终点标记为false（在X轴方向）
				m_BagPop.m_Checkerboard[m_NowPosX, m_NowPosY + 1] = m_BagPop.m_Checkerboard[m_NowPosX, m_NowPosY] = true;
				//棋子向右移动下一个目标，类似上面
				m_NowPosX++;
				//和本地棋盘逻辑点匹配，暂时保留
				m_BagPop.m_Checkerboard[m_NowPosX, m_NowPosY + 1] = m_BagPop.m_Checkerboard[m_NowPosX, m_NowPosY] = false;
				// The sprite snaps a full m_interval from m_Pos even if the pointer moved less,
				// which keeps the sprite in step with the grid.
				m_trans.anchoredPosition = new Vector2(m_Pos.x + m_interval, m_Pos.y);
				return;
			}
			if (CheckUp)
			{
				//处理逻辑信息
				m_BagPop.m_Checkerboard[m_NowPosX, m_NowPosY + 1] = true;
				m_NowPosY--;
				m_BagPop.m_Checkerboard[m_NowPosX, m_NowPosY] = false;

				//处理视觉信息
				m_trans.anchoredPosition = new Vector2(m_Pos.x, m_Pos.y + m_interval);
				return;
			}
			if (CheckDown)
			{
				//处理逻辑信息
				m_BagPop.m_Checkerboard[m_NowPosX, m_NowPosY] = true;
				m_NowPosY++;
				m_BagPop.m_Checkerboard[m_NowPosX, m_NowPosY + 1] = false;

				//处理视觉信息
				m_trans.anchoredPosition = new Vector2(m_Pos.x, m_Pos.y - m_interval);
				return;
			}
			break;
		//曹操
		case 1:
			if (CheckLeft)
			{

				//将初始点标记为true，将终点标记为false（在X轴方向）
				m_BagPop.m_Checkerboard[m_NowPosX + 1, m_NowPosY + 1] = m_BagPop.m_Checkerboard[m_NowPosX + 1, m_NowPosY] = true;

				//棋子向左移动下一个目标
				m_NowPosX--;

				//和本地棋盘逻辑点匹配，暂时保留
				m_BagPop.m_Checkerboard[m_NowPosX, m_NowPosY + 1] = m_BagPop.m_Checkerboard[m_NowPosX, m_NowPosY] = false;

				//纠正图形移动
				m_trans.anchoredPosition = new Vector2(m_Pos.x - m_interval, m_Pos.y);
			}
			if (CheckRight)
			{
				//将初始点标记为true，将终点标记为false（在X轴方向）
				m_BagPop.m_Checkerboard[m_NowPosX, m_NowPosY + 1] = m_BagPop.m_Checkerboard[m_NowPosX, m_NowPosY] = true;
				//棋子向右移动下一个目标，类似上面
				m_NowPosX++;
				//和本地棋盘逻辑点匹配，暂时保留
				m_BagPop.m_Checkerboard[m_NowPosX + 1, m_NowPosY + 1] = m_BagPop.m_Checkerboard[m_NowPosX + 1, m_NowPosY] = false;
				m_trans.anchoredPosition = new Vector2(m_Pos.x + m_interval, m_Pos.y);
			}
			if (CheckUp)
			{
				//处理逻辑信息
				m_BagPop.m_Checkerboard[m_NowPosX, m_NowPosY + 1] = m_BagPop.m_Checkerboard[m_NowPosX + 1, m_NowPosY + 1] = true;
				m_NowPosY--;
				m_BagPop.m_Checkerboard[m_NowPosX, m_NowPosY] = m_BagPop.m_Checkerboard[m_NowPosX + 1, m_NowPosY] = false;

				//处理视觉信息
				m_trans.anchoredPosition = new Vector2(m_Pos.x, m_Pos.y + m_interval);
			}
			if (CheckDown)
			{
				//处理逻辑信息
				m_BagPop.m_Checkerboard[m_NowPosX, m_NowPosY] = m_BagPop.m_Checkerboard[m_NowPosX + 1, m_NowPosY] = true;
				m_NowPosY++;
				m_BagPop.m_Checkerboard[m_NowPosX, m_NowPosY + 1] = m_BagPop.m_Checkerboard[m_NowPosX + 1, m_NowPosY + 1] = false;

				//处理视觉信息
				m_trans.anchoredPosition = new Vector2(m_Pos.x, m_Pos.y - m_interval);
			}
			// Reached on every type 1 release past the 5-unit threshold, whether or not the piece
			// moved. The branches above lack returns, but since at most one flag is set, only one
			// of them runs.
			m_BagPop.ChargeCaoCaoEscape();
			break;
		//战马骑士
		case 2:
			if (CheckLeft)
			{
				//处理逻辑信息
				m_BagPop.m_Checkerboard[m_NowPosX + 1, m_NowPosY] = true;
				m_NowPosX--;
				m_BagPop.m_Checkerboard[m_NowPosX, m_NowPosY] = false;

				//处理视觉信息
				m_trans.anchoredPosition = new Vector2(m_Pos.x - m_interval, m_Pos.y);
				return;
			}
			if (CheckRight)
			{
				//处理逻辑信息
				m_BagPop.m_Checkerboard[m_NowPosX, m_NowPosY] = true;
				m_NowPosX++;
				m_BagPop.m_Checkerboard[m_NowPosX + 1, m_NowPosY] = false;

				//处理视觉信息
				m_trans.anchoredPosition = new Vector2(m_Pos.x + m_interval, m_Pos.y);
				return;
			}
			if (CheckUp)
			{
				//处理逻辑信息
				m_BagPop.m_Checkerboard[m_NowPosX + 1, m_NowPosY] = m_BagPop.m_Checkerboard[m_NowPosX, m_NowPosY] = true;
				m_NowPosY--;
				m_BagPop.m_Checkerboard[m_NowPosX + 1, m_NowPosY] = m_BagPop.m_Checkerboard[m_NowPosX, m_NowPosY] = false;

				//处理视觉信息
				m_trans.anchoredPosition = new Vector2(m_Pos.x, m_Pos.y + m_interval);
				return;
			}
			if (CheckDown)
			{
				//处理逻辑信息
				m_BagPop.m_Checkerboard[m_NowPosX + 1, m_NowPosY] = m_BagPop.m_Checkerboard[m_NowPosX, m_NowPosY] = true;
				m_NowPosY++;
				m_BagPop.m_Checkerboard[m_NowPosX + 1, m_NowPosY] = m_BagPop.m_Checkerboard[m_NowPosX, m_NowPosY] = false;

				//处理视觉信息
				m_trans.anchoredPosition = new Vector2(m_Pos.x, m_Pos.y - m_interval);
				return;
			}
			break;
		//小兵
		case 3:
			if (CheckLeft)
			{
				//处理逻辑信息
				m_BagPop.m_Checkerboard[m_NowPosX, m_NowPosY] = true;
				m_NowPosX--;
				m_BagPop.m_Checkerboard[m_NowPosX, m_NowPosY] = false;

				//处理视觉信息
				m_trans.anchoredPosition = new Vector2(m_Pos.x - m_interval, m_Pos.y);
				return;
			}
			if (CheckRight)
			{
				//处理逻辑信息
				m_BagPop.m_Checkerboard[m_NowPosX, m_NowPosY] = true;
				m_NowPosX++;
				m_BagPop.m_Checkerboard[m_NowPosX, m_NowPosY] = false;

				//处理视觉信息
				m_trans.anchoredPosition = new Vector2(m_Pos.x + m_interval, m_Pos.y);
				return;
			}
			if (CheckUp)
			{
				//处理逻辑信息
				m_BagPop.m_Checkerboard[m_NowPosX, m_NowPosY] = true;
				m_NowPosY--;
				m_BagPop.m_Checkerboard[m_NowPosX, m_NowPosY] = false;

				//处理视觉信息
				m_trans.anchoredPosition = new Vector2(m_Pos.x, m_Pos.y + m_interval);
				return;
			}
			if (CheckDown)
			{
				//处理逻辑信息
				m_BagPop.m_Checkerboard[m_NowPosX, m_NowPosY] = true;
				m_NowPosY++;
				m_BagPop.m_Checkerboard[m_NowPosX, m_NowPosY] = false;

				//处理视觉信息
				m_trans.anchoredPosition = new Vector2(m_Pos.x, m_Pos.y - m_interval);
				return;
			}
			break;
		}
	}

	public void ResetInfo()
	{
		// Restores the indices and the position only. m_Checkerboard is left unchanged, so the
		// grid has to match these cells by other means.
		m_NowPosX = m_RegionX;
		m_NowPosY = m_RegionY;
		m_trans.anchoredPosition = m_Pos = m_RegionPos;
	}
}

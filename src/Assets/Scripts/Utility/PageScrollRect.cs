/*
 * Turns a horizontal ScrollRect into a pager whose pages are the children of content, laid out
 * side by side by a GridLayoutGroup, with page i at anchored x equal to minus i page widths.
 * Dragging works as usual; on release OnEndDrag picks a target page and decides whether to move
 * one page on or to settle back. Update then eases content toward that page each frame and finally
 * snaps exactly onto it. m_AnchorPos mirrors content.anchoredPosition throughout, nextPage and
 * backPage jump without animation, and addPage appends a page and widens content.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Common
{
public class PageScrollRect : ScrollRect
{
  protected override void Awake()
	{
		base.Awake();

		GridLayoutGroup glg = content.GetComponent<GridLayoutGroup>();
		// Page width is one grid cell plus the spacing, e.g. cells 500 wide with 20 spacing give
		// 520; every conversion between page index and position uses it.
		m_PageWidth = glg.cellSize.x + glg.spacing.x;

		// Seeds the cached position so the first animation starts from where content actually is.
		m_AnchorPos = content.anchoredPosition;
	}

	protected override void Start()
	{
		base.Start();
		m_MoveFlg = false;
		m_NextMoveFlg = false;

	}

	private void Update()
	{
		// Runs only while OnEndDrag has queued a settle animation; a new drag clears the flag.
		if (m_MoveFlg)
		{
			bool end = false;

			// Targets the page one step from m_PageIndex in the direction of m_MoveDir, clamped at
			// the first and last page.
			if (m_NextMoveFlg)
			{
				// 次のページまで
				int nextIndex = m_PageIndex;
				float nextX = 0.0f;
				float sub = 0.0f;

				if (m_MoveDir < 0)
				{
					//末尾にいたら移動させない

					if (nextIndex < content.childCount -1)
					{
						nextIndex++;
					}
					nextX = m_PageWidth * nextIndex * -1;

					// Each frame covers 20% of the remaining distance, with a floor of
					// POS_MOVE_MIN in the direction of travel so the ease finishes: from 100 units
					// away the steps are 20, 16, 12.8 and so on until the floor takes over.
					sub = (nextX - m_AnchorPos.x) * SUB_MOVE_RATE;
					if (Mathf.Abs(sub) < POS_MOVE_MIN)
					{
						sub = POS_MOVE_MIN * m_MoveDir;
					}
					m_AnchorPos.x += sub;

					// Finishes once the position reaches or passes the target, because the last
					// step can overshoot.
					if (nextX >= m_AnchorPos.x)
					{
						m_PageIndex = nextIndex;
						end = true;
					}
				}
				else
				{
					// 先頭だったら移動させない
					if (nextIndex > 0)
					{
						nextIndex--;
					}
					nextX = m_PageWidth * nextIndex * -1;

					sub = (nextX - m_AnchorPos.x) * SUB_MOVE_RATE;
					if (Mathf.Abs(sub) < POS_MOVE_MIN)
					{
						sub = POS_MOVE_MIN * m_MoveDir;
					}
					m_AnchorPos.x += sub;

					if (nextX <= m_AnchorPos.x)
					{
						m_PageIndex = nextIndex;
						end = true;
					}
				}
			}
			else
			{
				// 元のページまで
				float checkX = m_PageWidth * m_PageIndex * -1;
				// Eases back to m_PageIndex itself rather than to a neighbouring page, with the
				// same step rule.
				float sub = 0.0f;

				// スクロールできなかった場合は残り分サブ
				sub = (checkX - m_AnchorPos.x) * SUB_MOVE_RATE;
				if (Mathf.Abs(sub) < POS_MOVE_MIN)
				{
					sub = POS_MOVE_MIN * m_MoveDir;
				}
				m_AnchorPos.x += sub;

				// OnEndDrag flipped m_MoveDir to point back toward the page, so its sign decides
				// which side counts as arrival.
				if (m_MoveDir < 0)
				{
					if (checkX >= m_AnchorPos.x)
					{
						end = true;
					}
				}
				else
				{
					if (checkX <= m_AnchorPos.x)
					{
						end = true;
					}
				}
			}
			// Written every frame so the content follows the eased position.
			content.anchoredPosition = m_AnchorPos;

			if (end)
			{
				// StopMovement discards ScrollRect's inertia, and the snap removes any overshoot
				// left by the last step.
				StopMovement();
				setContentAnchorPosFromIndex(m_PageIndex);

				m_MoveFlg = false;
			}
		}
	}

	public override void OnBeginDrag(PointerEventData eventData)
	{
		base.OnBeginDrag(eventData);

		// Cancels any running settle animation so the drag takes over.
		m_MoveFlg = false;
		m_MoveDir = 0;
	}

	public override void OnDrag(PointerEventData eventData)
	{
		base.OnDrag(eventData);

		// Keeps the cached position current during the drag.
		m_AnchorPos = content.anchoredPosition;

		// A zero delta counts as rightward.
		if (eventData.delta.x < 0)
		{
			m_MoveDir = -1; // 左
		}
		else
		{
			m_MoveDir = 1; // 右
		}
	}

	public override void OnEndDrag(PointerEventData eventData)
	{
		base.OnEndDrag(eventData);

		// The last drag direction is kept locally because m_MoveDir is reused below for the settle
		// direction.
		int dragDir = m_MoveDir;
		m_MoveDir = 0;

		// The cast truncates toward zero, e.g. page width 500 and x = -700 give page 1; a
		// rightward last drag then raises it by one, here to 2.
		int nowPageIndex = (int)(content.anchoredPosition.x / m_PageWidth) * -1;
		if (dragDir > 0 && nowPageIndex < content.childCount - 1)
		{
			nowPageIndex++;
		}
		m_PageIndex = nowPageIndex;

		float checkPageX = m_PageWidth * m_PageIndex * -1;
		float dif = 0.0f;
		// Sets m_MoveDir toward the target page and dif to the signed distance; an exact hit
		// leaves m_MoveDir at 0, so no animation starts.
		if (content.anchoredPosition.x < checkPageX)
		{
			dif = checkPageX - content.anchoredPosition.x;
			m_MoveDir = -1; // 左
		}
		else if (content.anchoredPosition.x > checkPageX)
		{
			dif = checkPageX - content.anchoredPosition.x;
			m_MoveDir = 1; // 右
		}

		if (m_MoveDir != 0)
		{
			// More than 30% of a page away means moving one page on from the target; otherwise the
			// direction is flipped and content settles back on it. E.g. width 500, x = -900,
			// rightward drag: the target is page 2 at -1000, and dif -100 is under 150, so content
			// eases back to page 2.
			if (Mathf.Abs(dif) > m_PageWidth * NEXT_MOVE_RATE)
			{
				m_NextMoveFlg = true;
			}
			else
			{
				m_NextMoveFlg = false;
				if (m_MoveDir > 0)
				{
					m_MoveDir = -1; // 左
				}
				else
				{
					m_MoveDir = 1; // 右
				}
			}
			m_MoveFlg = true;
			// Stops ScrollRect inertia so that only Update moves content, starting from the
			// current position.
			StopMovement();
			m_AnchorPos = content.anchoredPosition;
		}
	}

	//-----------------------------------------------------------------------
	// 次のページを表示する
	//-----------------------------------------------------------------------
	public void nextPage()
	{
		// Jumps without animation; on the last page nothing changes.
		if( m_PageIndex < content.childCount -1 )
		{
			m_PageIndex++;
			setContentAnchorPosFromIndex( m_PageIndex );
		}
	}

	//-----------------------------------------------------------------------
	// 前のページを表示する
	//-----------------------------------------------------------------------
	public void backPage()
	{
		if (m_PageIndex > 0)
		{
			m_PageIndex--;
			setContentAnchorPosFromIndex( m_PageIndex );
		}
	}

	//-----------------------------------------------------------------------
	// 今のページインデックスを返す
	//-----------------------------------------------------------------------
	public int getPageIndex()
	{
		return m_PageIndex;
	}

	//-----------------------------------------------------------------------
	// 今のページ最大数を返す
	//-----------------------------------------------------------------------
	public int getPageMax()
	{
		// Counts one page per child of content.
		return content.childCount;
	}

	//-----------------------------------------------------------------------
	// ページ追加
	//-----------------------------------------------------------------------
	public void addPage( CanvasSprite sprite )
	{
		if( sprite != null )
		{
			Image img = sprite.GetComponent<Image>();
			if( img != null )
			{
				// タッチブロックしない
				img.raycastTarget = false;
			}
			// worldPositionStays false keeps the page's local layout so the GridLayoutGroup can
			// place it.
			sprite.transform.SetParent( content.transform, false );
			Debug.Log("遊び方のページ数:[" + content.childCount + "]");

			// content幅を広げて、ページを横に並べる
			RectTransform contentRect = content.GetComponent<RectTransform>();
			// Widens content to one page width per child, e.g. 3 pages of 520 give 1560, so every
			// page can be scrolled to.
			contentRect.sizeDelta = new Vector2( content.childCount * m_PageWidth, contentRect.sizeDelta.y );
		}
	}

	private void setContentAnchorPosFromIndex(int index)
	{
		// 指定したページの横座標に移動する
		float posX = index * m_PageWidth;
		// Negative because content moves left to reveal later pages.
		m_AnchorPos.x = -posX;
		content.anchoredPosition = m_AnchorPos;
	}

	public static readonly float		NEXT_MOVE_RATE	= 0.3f; // 次のページに遷移するドラッグ量の割合
	/// <summary>
	/// Minimum step per frame, in anchored-position units, that keeps the ease from stalling near
	/// the target.
	/// </summary>
	public static readonly float		POS_MOVE_MIN	= 0.2f;
	/// <summary>
	/// Fraction of the remaining distance covered each frame.
	/// </summary>
	public static readonly float		SUB_MOVE_RATE	= 0.2f;

	private float		m_PageWidth;
	private int			m_PageIndex; // 現在ページ
	private bool		m_MoveFlg; // 移動中か
	private int			m_MoveDir; // 移動方向 左マイナス、右プラス
	private bool		m_NextMoveFlg; // 引っ張りすぎて次のページに移動
	private Vector2		m_AnchorPos; // ずっと更新される
}
}

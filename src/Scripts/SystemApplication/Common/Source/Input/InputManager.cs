/*
 * Polls touch, mouse and the Android back key once per frame in update, and turns the raw press
 * into press, trigger, release and auto-repeat flags that the getters read until the next update.
 * Positions are stored in screen pixels. makeGamePos converts them on demand into game
 * coordinates, letterboxed against MainFrame's game resolution, with y growing downward.
 * makeWorldGameRect projects a game object's bounds into the same space, so touches can be tested
 * against it or made relative to its pivot. Call update before reading flags in a frame, because
 * every flag is rebuilt there.
 */
namespace Common {

	using UnityEngine;

	/// <summary>入力マネージャ</summary>
	public class InputManager {

		/// <summary>ハードウエアキーのビットマスク</summary>
		public enum HW_KEY_BIT_MASK : uint {
			/// <summary>戻るキー（MOBILE専用）</summary>
			BACK	= (uint)1 << 0
		};

		/// <summary>リピート開始フレーム数</summary>
		public const short REPEAT_START_FRAME_COUNT	= 12;

		/// <summary>リピートフレーム数</summary>
		public const short REPEAT_FRAME_COUNT			= 3;

		/// <summary>タッチパネルデータ</summary>
		public struct TouchData {

			/// <summary>X座標</summary>
			public short x;

			/// <summary>Y座標</summary>
			public short y;

			/// <summary>プレス</summary>
			public bool Press;

			/// <summary>トリガー</summary>
			public bool Trigger;

			/// <summary>トリガー放し</summary>
			public bool UpTrigger;

			/// <summary>リピートトリガー</summary>
			public bool RepeatTrigger;

			/// <summary>リピートフレーム計算用カウンタ</summary>
			public short Count;

			/// <summary>初期化</summary>
			public void init() {
				// Clears every field; update relies on this so each frame's work data starts as
				// not pressed.
				x				= 0;
				y				= 0;
				Press			= false;
				Trigger			= false;
				UpTrigger		= false;
				RepeatTrigger	= false;
				Count			= 0;
			}
		}

		//============================================================
		// 変数
		//============================================================
		/// <summary>メインフレーム</summary>
		private MainFrame m_MainFrame;

		/// <summary>指定したフレーム数以上、入力が連続されたらリピート発動</summary>
		private short m_RepeatStartCount;

		/// <summary>フレーム間隔</summary>
		private short m_RepeatCount;

		/// <summary>ハードウエアキー押下状態フラグ</summary>
		private uint m_HWButtonBitMask;

		/// <summary>フレーム内タッチパネルデータのワーク</summary>
		private TouchData m_WorkTouchData;

		/// <summary>タッチパネルデータ</summary>
		private TouchData m_TouchData;

		//============================================================
		// プロセス
		//============================================================
		/// <summary>コンストラクタ</summary>
		public InputManager(MainFrame mainFrame) {
			// Repeat timing starts at the defaults: the first repeat comes 12 frames after a
			// trigger, then one every 3 frames, until setRepeatFrame changes them.
			m_MainFrame			= mainFrame;
			m_RepeatStartCount	= REPEAT_START_FRAME_COUNT;
			m_RepeatCount		= REPEAT_FRAME_COUNT;
			m_HWButtonBitMask	= 0;
			m_WorkTouchData.init();
			m_TouchData.init();
		}

		/// <summary>メインフレームを取得</summary>
		/// <returns>メインフレーム</returns>
		public MainFrame getMainFrame() {
			return m_MainFrame;
		}

		/// <summary>スクリーン座標をゲーム座標に変換</summary>
		/// <param name="pos">スクリーン座標</param>
		/// <returns>ゲーム座標</returns>
		public Vector2 makeGamePos(Vector3 pos) {
			// Only x and y of the incoming position are used; z is replaced before the viewport
			// conversion.
			Vector3 screen_pos = new Vector3(
				pos.x,
				pos.y,
				10.0f
			);

			Vector3 game_pos = screen_pos;
			// Without a main camera the screen pixel position is returned unchanged, with y still
			// growing upward.
			if(Camera.main != null) {
				Vector3 viewport_pos = Camera.main.ScreenToViewportPoint(screen_pos);

				Rect screen_rect = m_MainFrame.mainScreenRectTransform.rect;
				float screen_aspect_ratio = screen_rect.width / screen_rect.height;
				// When the screen rect is at least as wide as the game aspect, the game height
				// fills the screen and the extra width becomes side margins. Otherwise the game
				// width fills it and the extra height becomes top and bottom margins.
				if(screen_aspect_ratio >= MainFrame.GAME_RESOLUTION_ASPECT_RATIO) {
					// Half of the surplus width is taken off x. For example, a screen rect 200
					// units wider than GAME_RESOLUTION_WIDTH gives offset_x 100, so the left
					// screen edge maps to x = -100 and the right edge to GAME_RESOLUTION_WIDTH +
					// 100.
					float offset_x = (screen_rect.width - MainFrame.GAME_RESOLUTION_WIDTH) / 2.0f;
					game_pos.x = viewport_pos.x * screen_rect.width - offset_x;
					// Viewport y is flipped so that game y is 0 at the top and grows downward.
					game_pos.y = (1.0f - viewport_pos.y) * MainFrame.GAME_RESOLUTION_HEIGHT;
				} else {
					// Same centering on the vertical axis, with the surplus height split between
					// top and bottom.
					float offset_y = (screen_rect.height - MainFrame.GAME_RESOLUTION_HEIGHT) / 2.0f;
					game_pos.x = viewport_pos.x * MainFrame.GAME_RESOLUTION_WIDTH;
					game_pos.y = (1.0f - viewport_pos.y) * screen_rect.height - offset_y;
				}
			}

			// The z of the screen position is dropped by the implicit conversion to Vector2.
			return game_pos;
		}

		/// <summary>ゲームオブジェクトの領域をゲーム座標の矩形に変換</summary>
		/// <param name="game_object">ゲームオブジェクト</param>
		/// <returns>ゲーム座標の矩形</returns>
		public Rect makeWorldGameRect(GameObject game_object) {
			// Builds four world-space corners, in the slot order bottom-left, top-left, top-right,
			// bottom-right. It projects them to screen and then to game coordinates and reads an
			// axis-aligned rect from fixed slots.
			Vector2[]	ret_corners = new Vector2[4];
			Vector3[]	corners		= new Vector3[4];

			// UI objects use the world corners of their RectTransform; other objects start from
			// their position and grow by sprite and model bounds.
			if(game_object.transform is RectTransform) {
				// レクトトランスフォーム
				RectTransform rtransform = game_object.transform as RectTransform;
				rtransform.GetWorldCorners(corners);

				// 座標が回転による補正で傾くから矩形に補正する
				float min_x = System.Math.Min(System.Math.Min(System.Math.Min(corners[0].x, corners[1].x), corners[2].x), corners[3].x);
				float max_x = System.Math.Max(System.Math.Max(System.Math.Max(corners[0].x, corners[1].x), corners[2].x), corners[3].x);
				float max_y = System.Math.Max(System.Math.Max(System.Math.Max(corners[0].y, corners[1].y), corners[2].y), corners[3].y);
				float min_y = System.Math.Min(System.Math.Min(System.Math.Min(corners[0].y, corners[1].y), corners[2].y), corners[3].y);
				// Tilted corners are replaced by their axis-aligned bounding box, so the final
				// rect can read min and max from fixed corner slots.
				corners[0].x = min_x;
				corners[0].y = min_y;
				corners[1].x = min_x;
				corners[1].y = max_y;
				corners[2].x = max_x;
				corners[2].y = max_y;
				corners[3].x = max_x;
				corners[3].y = min_y;
			} else {
				// 通常のトランスフォーム
				corners[0] =
				corners[1] =
				corners[2] =
				corners[3] = game_object.transform.position;

				// スプライトの回転を算出
				SpriteBase sprite_base = game_object.GetComponent<SpriteBase>();
				// Without a SpriteBase or ModelBase all four corners stay at the position, giving
				// a zero-size rect at that point.
				if(sprite_base != null) {
					// ピボットを原点とした４隅
					Vector2 scale	= sprite_base.getScale();
					Vector2 size	= sprite_base.getSize();
					Vector2 normalized_pivot = sprite_base.getCurrentSpritePatternNormalizedPivot();
					Vector2[] pivot_corners = new Vector2[4];
					// Corners relative to the pivot, in scaled size units. With pivot (0.5, 0.5),
					// size 100x50 and scale 1 they are (-50,-25), (-50,25), (50,25), (50,-25).
					pivot_corners[0].x = (0.0f - normalized_pivot.x) * size.x * scale.x;
					pivot_corners[0].y = (0.0f - normalized_pivot.y) * size.y * scale.y;
					pivot_corners[1].x = (0.0f - normalized_pivot.x) * size.x * scale.x;
					pivot_corners[1].y = (1.0f - normalized_pivot.y) * size.y * scale.y;
					pivot_corners[2].x = (1.0f - normalized_pivot.x) * size.x * scale.x;
					pivot_corners[2].y = (1.0f - normalized_pivot.y) * size.y * scale.y;
					pivot_corners[3].x = (1.0f - normalized_pivot.x) * size.x * scale.x;
					pivot_corners[3].y = (0.0f - normalized_pivot.y) * size.y * scale.y;

					// 回転
					double angle_z_radian = game_object.transform.localEulerAngles.z * System.Math.PI / 180.0;
					// Rotates by the local z Euler angle only. At 90 degrees the example corners
					// become (25,-50), (-25,-50), (-25,50), (25,50), so the box below is 50 wide
					// and 100 tall.
					double sin_angle_z_radian = System.Math.Sin(angle_z_radian);
					double cos_angle_z_radian = System.Math.Cos(angle_z_radian);
					Vector2[] rotated_pivot_corners = new Vector2[4];
					rotated_pivot_corners[0].x = (float)(pivot_corners[0].x * cos_angle_z_radian - pivot_corners[0].y * sin_angle_z_radian);
					rotated_pivot_corners[0].y = (float)(pivot_corners[0].x * sin_angle_z_radian + pivot_corners[0].y * cos_angle_z_radian);
					rotated_pivot_corners[1].x = (float)(pivot_corners[1].x * cos_angle_z_radian - pivot_corners[1].y * sin_angle_z_radian);
					rotated_pivot_corners[1].y = (float)(pivot_corners[1].x * sin_angle_z_radian + pivot_corners[1].y * cos_angle_z_radian);
					rotated_pivot_corners[2].x = (float)(pivot_corners[2].x * cos_angle_z_radian - pivot_corners[2].y * sin_angle_z_radian);
					rotated_pivot_corners[2].y = (float)(pivot_corners[2].x * sin_angle_z_radian + pivot_corners[2].y * cos_angle_z_radian);
					rotated_pivot_corners[3].x = (float)(pivot_corners[3].x * cos_angle_z_radian - pivot_corners[3].y * sin_angle_z_radian);
					rotated_pivot_corners[3].y = (float)(pivot_corners[3].x * sin_angle_z_radian + pivot_corners[3].y * cos_angle_z_radian);

					// ４座標に反映
					corners[0].x += rotated_pivot_corners[0].x;
					corners[0].y += rotated_pivot_corners[0].y;
					corners[1].x += rotated_pivot_corners[1].x;
					corners[1].y += rotated_pivot_corners[1].y;
					corners[2].x += rotated_pivot_corners[2].x;
					corners[2].y += rotated_pivot_corners[2].y;
					corners[3].x += rotated_pivot_corners[3].x;
					corners[3].y += rotated_pivot_corners[3].y;

					// 補正後の矩形を算出
					float min_x = System.Math.Min(System.Math.Min(System.Math.Min(corners[0].x, corners[1].x), corners[2].x), corners[3].x);
					float max_x = System.Math.Max(System.Math.Max(System.Math.Max(corners[0].x, corners[1].x), corners[2].x), corners[3].x);
					float max_y = System.Math.Max(System.Math.Max(System.Math.Max(corners[0].y, corners[1].y), corners[2].y), corners[3].y);
					float min_y = System.Math.Min(System.Math.Min(System.Math.Min(corners[0].y, corners[1].y), corners[2].y), corners[3].y);
					corners[0].x = min_x;
					corners[0].y = min_y;
					corners[1].x = min_x;
					corners[1].y = max_y;
					corners[2].x = max_x;
					corners[2].y = max_y;
					corners[3].x = max_x;
					corners[3].y = min_y;
				}

				// モデルの回転を算出
				ModelBase model_base = game_object.GetComponent<ModelBase>();
				// Model bounds are added on top of whatever the sprite step produced, so an object
				// with both components gets the sum of both extents.
				if(model_base != null) {
					MeshBase mesh = model_base.getMesh();
					if(mesh != null) {
						// バウンドの８頂点を算出
						Bounds bounds = mesh.getBoundingBox();
						// The eight corners of the mesh bounding box, placed around the bounds
						// center rather than the origin.
						Vector3 bounds_size_half = bounds.size * 0.5f;
						Vector3[] vertices = new Vector3[8] {
							new Vector3(bounds.center.x - bounds_size_half.x, bounds.center.y - bounds_size_half.y, bounds.center.z - bounds_size_half.z),
							new Vector3(bounds.center.x - bounds_size_half.x, bounds.center.y + bounds_size_half.y, bounds.center.z - bounds_size_half.z),
							new Vector3(bounds.center.x + bounds_size_half.x, bounds.center.y + bounds_size_half.y, bounds.center.z - bounds_size_half.z),
							new Vector3(bounds.center.x + bounds_size_half.x, bounds.center.y - bounds_size_half.y, bounds.center.z - bounds_size_half.z),
							new Vector3(bounds.center.x - bounds_size_half.x, bounds.center.y - bounds_size_half.y, bounds.center.z + bounds_size_half.z),
							new Vector3(bounds.center.x - bounds_size_half.x, bounds.center.y + bounds_size_half.y, bounds.center.z + bounds_size_half.z),
							new Vector3(bounds.center.x + bounds_size_half.x, bounds.center.y + bounds_size_half.y, bounds.center.z + bounds_size_half.z),
							new Vector3(bounds.center.x + bounds_size_half.x, bounds.center.y - bounds_size_half.y, bounds.center.z + bounds_size_half.z)
						};

						// バウンドの頂点を回転
						Quaternion rotation = game_object.transform.localRotation;
						// Applies the full 3D localRotation, but only the x and y extents of the
						// rotated box are kept.
						for(int vertices_index = 0; vertices_index < 8; vertices_index++) {
							vertices[vertices_index] = rotation * vertices[vertices_index];
						}

						// 回転後の範囲を算出
						float min_x = vertices[0].x;
						float max_x = vertices[0].x;
						float max_y = vertices[0].y;
						float min_y = vertices[0].y;
						for(int vertices_index = 1; vertices_index < 8; vertices_index++) {
							min_x = System.Math.Min(min_x, vertices[vertices_index].x);
							max_x = System.Math.Max(max_x, vertices[vertices_index].x);
							max_y = System.Math.Max(max_y, vertices[vertices_index].y);
							min_y = System.Math.Min(min_y, vertices[vertices_index].y);
						}

						// ４座標に反映
						corners[0].x += min_x;
						// The extents are offsets from the object position, so a box centered away
						// from the origin shifts the rect as well as sizing it.
						corners[0].y += min_y;
						corners[1].x += min_x;
						corners[1].y += max_y;
						corners[2].x += max_x;
						corners[2].y += max_y;
						corners[3].x += max_x;
						corners[3].y += min_y;
					}
				}
			}

			// Reaches screen pixels through MainFrame's main camera, while makeGamePos then uses
			// Camera.main for the viewport step.
			Vector3[] screen_corners = new Vector3[4];
			for(int corners_index = 0; corners_index < 4; corners_index++) {
				// スクリーン座標に変換
				screen_corners[corners_index] = m_MainFrame.mainCamera.WorldToScreenPoint(corners[corners_index]);
			}

			for(int corners_index = 0; corners_index < 4; corners_index++) {
				// ゲーム座標に変換
				ret_corners[corners_index] = makeGamePos(screen_corners[corners_index]);
			}

			// Game y grows downward, so world top-left slot 1 gives the top edge and bottom-left
			// slot 0 the bottom. For example, game corners at y 200 and 300 give y 200 and height
			// 100.
			return new Rect() {
				x		= ret_corners[0].x,
				y		= ret_corners[1].y,
				width	= ret_corners[2].x - ret_corners[0].x,
				height	= ret_corners[0].y - ret_corners[1].y,
			};
		}

		/// <summary>タッチ位置を取得（ゲーム座標を取得）</summary>
		/// <returns>座標</returns>
		public Vector2 getTpPos() {
			Vector2 pos;
			Vector3 screen_pos;

			// The stored position is in screen pixels from the last pressed frame, so after
			// release this still returns the last touched point.
			screen_pos.x	= m_TouchData.x;
			screen_pos.y	= m_TouchData.y;
			screen_pos.z	= 10.0f;
			pos.x		= m_TouchData.x;
			pos.y		= m_TouchData.y;

			pos			= makeGamePos(screen_pos);

			return pos;
		}

		/// <summary>ゲーム内タッチ可能範囲でのタッチ位置を取得</summary>
		/// <returns>タッチ位置</returns>
		public Vector2 getInGameTpPos() {
			return getGameObjectTpPos(m_MainFrame.getIngameTouchAreaGameObject());
		}

		/// <summary>ゲームオブジェクトの領域内にタッチした位置を返す</summary>
		/// <param name="game_obj">確認するゲームオブジェクト</param>
		/// <returns>座標</returns>
		public Vector2 getGameObjectTpPos(GameObject game_obj) {
			Vector2 pos;
			pos = getTpPos();

			// With a null object the plain game position is returned unchanged.
			if(game_obj != null) {
				// 情報取得
				Rect game_rect = makeWorldGameRect(game_obj);
				Vector2 pivot;

				if(game_obj.transform is RectTransform) {
					RectTransform rtransform = game_obj.transform as RectTransform;
					// The RectTransform pivot y is flipped to match game y growing downward;
					// non-UI objects use the rect center.
					pivot.x = rtransform.pivot.x;
					pivot.y = 1.0f - rtransform.pivot.y;
				} else {
				    // ピボットの中心をとる
				    pivot.x = 0.5f;
				    pivot.y = 0.5f;
				}

				// ローカル座標に調整　ピボットが原点になる
				pos.x -= game_rect.x + (game_rect.width * pivot.x);
				// Moves the origin to the pivot point and negates y so up is positive. For
				// example, a rect at x 100, y 50, size 200x100, with center pivot and a touch at
				// (250, 80), gives (50, 20).
				pos.y -= game_rect.y + (game_rect.height * pivot.y);
				pos.y *= -1.0f;
			}

			return pos;
		}

		/// <summary>ゲーム内タッチ可能範囲にタッチしているか？</summary>
		/// <returns>領域内にいるか？</returns>
		public bool isInGameContain() {
			return isGameObjectContain(m_MainFrame.getIngameTouchAreaGameObject());
		}

		/// <summary>ゲームオブジェクトの領域内にタッチしているか？</summary>
		/// <param name="game_obj">確認するゲームオブジェクト</param>
		/// <returns>領域内にいるか？</returns>
		public bool isGameObjectContain(GameObject game_obj) {
			Vector2 pos;

			pos = getTpPos();

			bool ret = false;

			// Edges count as inside, and a null object is never contained.
			if(game_obj != null) {
				// 情報取得
				Rect game_rect = makeWorldGameRect(game_obj);

				// 入っているか？
				if(game_rect.x <= pos.x && pos.x <= game_rect.x + game_rect.width &&
					game_rect.y <= pos.y && pos.y <= game_rect.y + game_rect.height) {
					ret = true;
				}
			}

			return ret;
		}

		/// <summary>毎フレーム更新</summary>
		public void update() {
			// ハードウエアキーの押下状態をクリア
			m_HWButtonBitMask = 0;

			// 押下状態を調べる
			if(Application.platform == RuntimePlatform.Android) {
				// The bit mask was just cleared, so BACK is set only on the Android frame where
				// Escape went down, and it reads false after the next update.
				if(Input.GetKeyDown(KeyCode.Escape)) {
					m_HWButtonBitMask |= (uint)HW_KEY_BIT_MASK.BACK;
				}
			}

			// フレーム内タッチパネルデータのワーク
			m_WorkTouchData.init();

			// A touch takes priority over the mouse, and only the first touch is read.
			if(Input.touchCount > 0) {
				// タッチの場合
				switch(Input.GetTouch(0).phase) {
				case TouchPhase.Began:
				case TouchPhase.Moved:
				case TouchPhase.Stationary:
					// 最初のタッチのみを使用する
					Vector2 pos = Input.GetTouch(0).position;
					// Screen pixels are truncated to short.
					m_WorkTouchData.x		= (short)pos.x;
					m_WorkTouchData.y		= (short)pos.y;
					m_WorkTouchData.Press	= true;
					break;

				// Ended and Canceled leave the work data unpressed, so checkTouch detects the
				// release.
				case TouchPhase.Ended:
				case TouchPhase.Canceled:
					break;
				}
			} else if(Input.GetMouseButtonDown(0) || Input.GetMouseButton(0)) {
				// マウスの左ボタンの場合
				Vector3 mouse_position = Input.mousePosition;
				// The mouse counts as pressed on the down frame and on every held frame.
				m_WorkTouchData.x		= (short)mouse_position.x;
				m_WorkTouchData.y		= (short)mouse_position.y;
				m_WorkTouchData.Press	= true;
			}

			// タッチパネルデータ更新
			checkTouch(ref m_TouchData, ref m_WorkTouchData);

			// 座標データ更新
			// 押している間は押したデータを更新する
			if(m_WorkTouchData.Press) {
				// Coordinates are copied only while pressed, so the released frame keeps the last
				// pressed position.
				m_TouchData.x = m_WorkTouchData.x;
				m_TouchData.y = m_WorkTouchData.y;
			}
		}

		/// <summary>タッチパネルデータをチェックして更新する</summary>
		/// <param name="touch">タッチパネルデータ</param>
		/// <param name="frame_touch">フレーム内タッチパネルデータのワーク</param>
		private void checkTouch(ref TouchData touch, ref TouchData frame_touch) {
			// Trigger is true only on the first pressed frame after an unpressed one, and that
			// frame also counts as a repeat.
			touch.RepeatTrigger = touch.Trigger = (frame_touch.Press && !touch.Press);

			// 離していたら0クリアする
			if(touch.Trigger || !frame_touch.Press) {
				// The counter restarts on the trigger frame and whenever the press ends.
				touch.Count = 0;
			} else {
				touch.Count++;

				// With defaults 12 and 3, the counter reaches 12 on the twelfth held frame after
				// the trigger, fires a repeat and drops to 9. Later repeats then fire every 3
				// frames.
				if(touch.Count >= m_RepeatStartCount) {
					touch.RepeatTrigger = true;
					touch.Count -= m_RepeatCount;
				}
			}

			// Read against the previous Press before the next line overwrites it, so UpTrigger is
			// true only on the first unpressed frame.
			touch.UpTrigger = touch.Press && !frame_touch.Press;
			touch.Press = frame_touch.Press;
		}

		/// <summary>リピートスタートフレームを設定</summary>
		/// <param name="repeatstart_frame">リピートを開始するフレーム</param>
		/// <param name="repeat_count">リピートするフレーム</param>
		public void setRepeatFrame(short repeatstart_frame, short repeat_count) {
			// After the first repeat at repeatstart_frame held frames, later repeats come every
			// repeat_count frames, because the counter is lowered by repeat_count and must climb
			// back. A repeat_count of 0 makes every held frame after the first repeat a repeat.
			m_RepeatStartCount	= repeatstart_frame;
			m_RepeatCount		= repeat_count;
		}

		/// <summary>タッチ中の判定</summary>
		/// <returns>タッチしているかどうか</returns>
		public bool getTpPress() {
			return m_TouchData.Press;
		}

		/// <summary>タッチした判定</summary>
		/// <returns>タッチしたかどうか</returns>
		public bool getTpTri() {
			return m_TouchData.Trigger;
		}

		/// <summary>タッチから離した判定</summary>
		/// <returns>タッチをやめたかどうか</returns>
		public bool getTpUpTri() {
			return m_TouchData.UpTrigger;
		}

		/// <summary>リピートフレームに到達したか</summary>
		/// <returns>リピートフレームかどうか</returns>
		public bool getTpRpt() {
			return m_TouchData.RepeatTrigger;
		}

		/// <summary>BACKハードウエアキー押下しているかどうか</summary>
		/// <returns>BACKハードウエアキーを押したかどうか</returns>
		public bool isHWKeyButtonBack() {
			return isHWKeyButtonOn(HW_KEY_BIT_MASK.BACK);
		}

		/// <summary>ハードウエアキー押下しているかどうか</summary>
		/// <param name="hw_key_bit_mask">ハードウエアキーのビットマスク</param>
		/// <returns>指定したハードウエアキーを押したかどうか</returns>
		public bool isHWKeyButtonOn(HW_KEY_BIT_MASK hw_key_bit_mask) {
			// True when any bit of the given mask was set during the last update.
			return (m_HWButtonBitMask & (uint)hw_key_bit_mask) != 0;
		}
	}
}

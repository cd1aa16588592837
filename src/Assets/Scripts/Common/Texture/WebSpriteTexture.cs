/*
 * Calls setupSprite with a default resource path so an image is set up before the real one
 * arrives, then downloads that image over HTTP and replaces the sprites with ones cut from it.
 * requestSpriteSetup resets earlier state, sets up the default, records the URL and pattern
 * settings, and sends a GET through the manager's shared HttpClient with this object as the
 * receiver. When onReceiveComplete fires for a successful response whose URL still matches, it
 * builds one sprite per pattern rect, or one covering the whole texture. It then stores them with
 * setSpriteObjectArray and sets the flag that isSpriteSetupCompleted reports. releaseSprite clears
 * this state, so a response still in flight no longer matches.
 */
using System;
using UnityEngine;      // Object, GameObject, Texture2D, Sprite関連で使用.

namespace Common
{
        public class WebSpriteTexture : ResourceSpriteTexture, HttpClient.Receiver
        {
                // TransparentのDefault画像のパス(Resources).
                public const string TRANSPARENT_DEFAULT_RESOURCE_PATH = "Textures/Transparent";

                //===============================================================================
                /**
                 * パターン設定
                 */
                //===============================================================================
                public struct PatternSettings
                {
                        /// <summary>
                        /// Holds 0..1 fractions of the downloaded texture's size, multiplied by its
                        /// pixel width and height when the sprites are built.
                        /// </summary>
                        public Rect   textureNormalizedRect;        // Textureに貼るスプライトの領域(正規化座標、左下原点)

                        public PatternSettings(Rect textureNormalizedRect)
                        {
                                this.textureNormalizedRect = textureNormalizedRect;
                        }
                }

                // Defaultのリソースのパス.
                private string                  m_DefaultResourcePath         = null;

                // URL.
                private string                  m_URL                = null;

                // パターン設定配列.
                private PatternSettings[]       m_PatternSettingsArray = null;

                // Httpリクエスト通信接続.
                private HttpClient.Connection   m_HttpClientConnection = null;

                // WebSpriteObject作成完了フラグ.
                private bool                    m_WebSpriteObjectCreated = false;

                //=========================================================================
                /**
                 * コンストラクタ
                 */
                //=========================================================================
                public WebSpriteTexture()
                {
                }

                //=========================================================================
                /**
                 * Textureを設定を設定を要求する
		 * リソースからは未使用のTransparentを指定して作成する
                 * @param url              取得するTextureのURL
                 * @param patternSettingsArray パターン設定配列(nullの場合はURLのTexをスプライトと見なします)
                 * @param cacheSavedTerm   キャッシュセーブ期間
                 * @param defaultResourcePath デフォルトの画像リソースパス(Resourcesから画像が読み込まれます)
                 */
                //=========================================================================
                public void requestSpriteSetup(string url, PatternSettings[] patternSettingsArray, double cacheSavedTerm = -1.0, string defaultResourcePath = TRANSPARENT_DEFAULT_RESOURCE_PATH)
                {
                        // Clears any earlier request first, so a response for the previous URL
                        // fails the URL check in onReceiveComplete.
                        releaseSprite();

                        // With a null URL the object stays fully released: no default image and no
                        // request.
                        if(url == null)
                        {
                                return;
                        }

                        // デフォルトのリソースパスを記録しておく.
                        m_DefaultResourcePath = defaultResourcePath;

                        // デフォルトのTexture画像を作成しておく.
                        setupSprite(m_DefaultResourcePath);

                        // Both are stored before sending because the response callback reads them
                        // to match the URL and to cut the sprites.
                        m_URL                  = url;
                        m_PatternSettingsArray = patternSettingsArray;

                        // cacheSavedTerm goes straight to the client; the returned connection is
                        // kept only so getHttpClientConnection can hand it out.
                        m_HttpClientConnection = getTextureManager().getHttpClient().sendRequest(HttpCommon.REQUEST_METHOD_GET, m_URL, null, null, this, cacheSavedTerm);
                }

                //=========================================================================
                /**
                 * SpriteTextureが設定されているか?
                 * @return [設定されている==true/設定されていない==false]
                 */
                //=========================================================================
                public override bool isSpriteSetupCompleted()
                {
                        // Stays false while only the default image is set up, and turns true only
                        // after a matching successful response.
                        return m_WebSpriteObjectCreated;
                }

                //=========================================================================
                /**
                 * SpriteTextureを解放する
                 */
                //=========================================================================
                public override void releaseSprite()
                {
                        if(m_WebSpriteObjectCreated == true)
                        {
                                // setSpriteObjectArray(null) clears both the original and the
                                // working arrays, but only when downloaded sprites were stored.
                                setSpriteObjectArray(null);
                                m_WebSpriteObjectCreated = false;
                        }

                        m_DefaultResourcePath = null;
                        // With m_URL null, a response that arrives after release fails the
                        // String.Compare check and cannot refill the sprites; the connection
                        // reference is dropped, but no cancel is issued here.
                        m_URL = null;
                        m_PatternSettingsArray = null;
                        m_HttpClientConnection = null;

                        base.releaseSprite();
                }

                //=========================================================================
                /**
                 * Defaultのリソースパス取得
                 */
                //=========================================================================
                public string getDefaultResourcePath()
                {
                        return m_DefaultResourcePath;
                }

                //=========================================================================
                /**
                 * URL取得
                 */
                //=========================================================================
                public string getURL()
                {
                        return m_URL;
                }

                //=========================================================================
                /**
                 * パターン設定配列取得
                 */
                //=========================================================================
                public PatternSettings[] getPatternSettingsArray()
                {
                        return m_PatternSettingsArray;
                }

                //=========================================================================
                /**
                 * Http通信接続取得
                 */
                //=========================================================================
                public HttpClient.Connection getHttpClientConnection()
                {
                        return m_HttpClientConnection;
                }

                //=========================================================================
                /**
                 * 初期化
                 */
                //=========================================================================
                public override void initialize()
                {
                        base.initialize();
                }

                //=========================================================================
                /**
                 * 解放
                 */
                //=========================================================================
                public override void release()
                {
                        // 親の処理実行.
                        base.release();
                }

                //=========================================================================
                // HttpClient.Receiver
                //=========================================================================

                //=========================================================================
                /**
                 * 受信イベントのコールバック
                 * @param connection    HttpClient.Connection
                 * @attention GameObjectが非アクティブだとこの関数が呼ばれませんので、HttpClient.Connection.isResponseDone()がtrueで現在のステータスを確認してください
                 */
                //=========================================================================
                public void onReceiveComplete(HttpClient.Connection connection)
                {
                        // A failed response leaves the default image in place and the flag false.
                        if(connection.isResponseOK() == false)
                        {
                                return;
                        }

                        // URLが一致しなかったらスルーする
                        string requestURL = connection.getRequestURL();
                        // Ignores responses for any URL other than the current one, e.g. one sent
                        // before requestSpriteSetup was called again; String.Compare treats a null
                        // m_URL as different from any non-null URL.
                        if(String.Compare(m_URL, requestURL) != 0)
                        {
                                return;
                        }

                        WWW www = connection.getWWWObject();
                        if(www == null)
                        {
                                return;
                        }
                        // Takes the decoded texture in its non-readable form, so its pixels are
                        // not kept readable on the CPU side.
                        Texture2D tex = www.textureNonReadable;

                        Sprite[] spriteObjectArray = null;
                        if(m_PatternSettingsArray != null)
                        {
                                int n = m_PatternSettingsArray.Length;
                                // A zero-length settings array leaves spriteObjectArray null; that
                                // null still goes through setSpriteObjectArray and the flag is
                                // still set, with no sprites stored.
                                if(n > 0)
                                {
                                        spriteObjectArray = new Sprite[n];
                                        for(int i=0; i < n; i++)
                                        {
                                                PatternSettings ps = m_PatternSettingsArray[i];
                                                // Scales each normalized rect to pixels, e.g. (0.5,
                                                // 0, 0.5, 1) on a 256x128 texture gives Rect(128, 0,
                                                // 128, 128); every sprite pivots at its center.
                                                spriteObjectArray[i] = Sprite.Create(tex, new Rect(ps.textureNormalizedRect.x * tex.width, ps.textureNormalizedRect.y * tex.height, ps.textureNormalizedRect.width * tex.width, ps.textureNormalizedRect.height * tex.height), new Vector2(0.5f, 0.5f));
                                        }
                                }
                        }
                        else
                        {
                                // A null settings array means the whole texture becomes a single
                                // sprite.
                                spriteObjectArray = new Sprite[1];
                                spriteObjectArray[0] = Sprite.Create(tex, new Rect(0f, 0f, tex.width, tex.height), new Vector2(0.5f, 0.5f));
                        }

                        // Resets both the original and working arrays from the new sprites,
                        // discarding any earlier rect or pivot edits; the flag is set only after
                        // the sprites are in place.
                        setSpriteObjectArray(spriteObjectArray);
                        m_WebSpriteObjectCreated = true;
                }

                //=========================================================================
                /**
                 * 受信進捗イベントのコールバック
                 * @param connection    進捗中のHttpClient.Connection
                 * @param progressRate  進捗率(0.0～1.0)
                 * @attention GameObjectが非アクティブだとこの関数が呼ばれませんので、HttpClient.Connection.isResponseDone()がtrueで現在のステータスを確認してください
                 */
                //=========================================================================
                public void onReceiveProgress(HttpClient.Connection connection, float progressRate)
                {
                }
        }
}

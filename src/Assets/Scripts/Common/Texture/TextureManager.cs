/*
 * Creates, finds and deletes texture objects through the instance store of SimpleInstanceManager,
 * keyed by a unique ID and a group number. The typed create methods funnel into createTexture,
 * which admits only TextureBase-derived types before handing the type to createSimpleInstance.
 * Lookups cast the stored instance back with as, so an instance of the wrong kind comes back as
 * null. The manager also applies a SpriteTexture pattern to a GameObject and lazily creates one
 * HttpClient, which WebSpriteTexture reaches through getHttpClient to send its download requests.
 */
using System;
using System.Collections.Generic;
using UnityEngine;      // Object, GameObject, Texture2D関連で使用.

namespace Common
{
  public class TextureManager : SimpleInstanceManager
  {
          /// <summary>
          /// Created on the first getHttpClient call and reused afterwards, so every caller of this
          /// manager shares one client.
          /// </summary>
          private HttpClient m_HttpClient = null;

          //=========================================================================
          /**
           * コンストラクタ
           * @param mainFrame     メインフレーム
           */
          //=========================================================================
          public TextureManager(MainFrame mainFrame) : base(mainFrame)
          {
          }

          //=========================================================================
          /**
           * Textureを生成して作成したTextureを取得する(Resources上のTextureから作成→ResourceSpriteTexture)
           * @param uniqueId         ユニークID
           * @param groupNumber      グループ番号
           * @param optionParameter  オプションパラメータ
           * @return 作成した TextureInstance (失敗しました場合null)
           */
          //=========================================================================
          public ResourceSpriteTexture createResourceSpriteTexture(uint uniqueId, uint groupNumber, object optionParameter = null)
          {
                  // The as cast gives null when creation fails or the created object is not a
                  // ResourceSpriteTexture.
                  return createTexture(typeof(ResourceSpriteTexture), uniqueId, groupNumber, optionParameter) as ResourceSpriteTexture;
          }

          //=========================================================================
          /**
           * Textureを生成して作成したTextureを取得する(Http取得したTexture→WebSpriteTexture)
           * @param uniqueId         ユニークID
           * @param groupNumber      グループ番号
           * @param optionParameter  オプションパラメータ
           * @return 作成した TextureInstance (失敗しました場合null)
           * @attention 使い終わったら deleteTextureで削除してください. 削除は必要に応じて行ってください.
           */
          //=========================================================================
          public WebSpriteTexture createWebSpriteTexture(uint uniqueId, uint groupNumber, object optionParameter = null)
          {
                  // Takes the same path as createResourceSpriteTexture; the download itself only
                  // starts when requestSpriteSetup is called on the result.
                  return createTexture(typeof(WebSpriteTexture), uniqueId, groupNumber, optionParameter) as WebSpriteTexture;
          }

          //=========================================================================
          /**
           * Textureを生成して作成したTextureを取得する
           * @param textureClassType Texture型
           * @param uniqueId         ユニークID
           * @param groupNumber      グループ番号
           * @param optionParameter  オプションパラメータ
           * @return 作成した TextureInstance (失敗しました場合null)
           */
          //=========================================================================
          public TextureBase createTexture(Type textureClassType, uint uniqueId, uint groupNumber, object optionParameter = null)
          {
                  // Rejects any type not assignable to TextureBase before anything is constructed;
                  // a null Type also fails this check, so it returns null too.
                  if(typeof(TextureBase).IsAssignableFrom(textureClassType) == false)
                  {
                          return null;
                  }
                  // Construction and registration under uniqueId and groupNumber happen in the
                  // base class; optionParameter is forwarded untouched.
                  return createSimpleInstance(textureClassType, uniqueId, groupNumber, optionParameter) as TextureBase;
          }

          //=========================================================================
          /**
           * Textureを削除する
           * @param TextureInstance
           */
          //=========================================================================
          public void deleteTexture(TextureBase texture)
          {
                  deleteInstance(texture);
          }

          //=========================================================================
          /**
           * Textureを削除する
           * @param groupNumber      グループ番号
           */
          //=========================================================================
          public void deleteGroupTexture(uint groupNumber)
          {
                  deleteGroupInstance(groupNumber);
          }

          //=========================================================================
          /**
           * ユニークIDを指定してSpriteTextureを取得する
           * @return 取得したTextureInstance(見つからなかった場合はnullが返ります)
           */
          //=========================================================================
          public SpriteTexture getSpriteTexture(uint uniqueId)
          {
                  // Returns null both when uniqueId is unknown and when it belongs to a texture
                  // that is not a SpriteTexture.
                  return getInstance(uniqueId) as SpriteTexture;
          }

          //=========================================================================
          /**
           * ユニークIDを指定してTextureを取得する
           * @return 取得したTextureInstance(見つからなかった場合はnullが返ります)
           */
          //=========================================================================
          public TextureBase getTexture(uint uniqueId)
          {
                  return getInstance(uniqueId) as TextureBase;
          }

          //=========================================================================
          /**
           * 指定したグループから検索してTextureの配列を取得する
           * @param groupNumber      グループ番号
           * @return 検索されたTextureInstanceの配列(見つからなかった場合は要素0の配列)
           */
          //=========================================================================
          public List<TextureBase> findGroupTexture(uint groupNumber)
          {
                  // ConvertAll builds a new list, so changing it does not alter the group; it uses
                  // a direct cast rather than as, so each instance in the group is expected to be
                  // a TextureBase.
                  return  findGroupInstance(groupNumber).ConvertAll<TextureBase>(instance => (TextureBase)instance);
          }

          //=========================================================================
          /**
           * 指定したTexture(SpriteTexture)を使用してGameObjectのスプライトを編集する
           * @param gameObject   編集するスプライトが付いているGameObject
           * @param uniqueId     編集するスプライトのユニークID
           * @param patternIndex パターン番号
           */
          //=========================================================================
          public void changeGameObjectSpriteAtUniqueId(GameObject gameObject, uint uniqueId, uint patternIndex)
          {
                  // An unknown ID gives null here, which the static overload turns into a no-op.
                  SpriteTexture spriteTexture = getSpriteTexture(uniqueId);
                  changeGameObjectSpriteAtSpriteTexture(gameObject, spriteTexture, patternIndex);
          }

          //=========================================================================
          /**
           * 指定したTexture(SpriteTexture)を使用してGameObjectのスプライトを編集する
           * @param gameObject   編集するスプライトが付いているGameObject
           * @param spriteTexture 編集で使用するSpriteTexture
           * @param patternIndex パターン番号
           */
          //=========================================================================
          public static void changeGameObjectSpriteAtSpriteTexture(GameObject gameObject, SpriteTexture spriteTexture, uint patternIndex)
          {
                  // A missing object or texture is ignored without error, so callers need no
                  // checks of their own.
                  if(gameObject == null || spriteTexture == null)
                  {
                          return;
                  }

                  // getSpriteObject clamps the index to the last pattern and returns null only
                  // when there are no sprites, so a too-large patternIndex still sets a sprite.
                  GameObjectUtility.changeGameObjectSprite(gameObject, spriteTexture.getSpriteObject(patternIndex));
          }

          //=========================================================================
          /**
           * HTTP通信クライアント取得する
           * @return 現在の HttpClient のインスタンスを取得します
           */
          //=========================================================================
          public HttpClient getHttpClient()
          {
                  // Created lazily through the main frame's client manager; later calls return the
                  // same client.
                  if(m_HttpClient == null)
                  {
                          m_HttpClient = getMainFrame().getClientManager().createHttpClient();
                  }
                  return(m_HttpClient);
          }
  }
}

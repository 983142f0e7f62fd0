/*
 * Builds a dress-up avatar on an SsSprite. Init clones a base animation from Resources, gives each
 * of its images a private material, and selects the clone on the sprite. setAnimationTexture then
 * blanks every material. For each material slot whose recorded texture name matches a part name,
 * it starts coroutine loads of PNG files from persistentDataPath for the worn item ids. Each load
 * bumps AppManager's m_asynCount while in flight and wearCount when it ends. setOccupy and
 * checkOccupyTexture prune item lists by the game data's type and occupy bitmask. Init must run
 * first, because the texture methods rely on wearAvatar, s_materials and m_sprite.
 */
using UnityEngine;
using System;
using System.IO;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// アバターベースのクラス
/// </summary>
public class AvatarBase : MonoBehaviour
{
	//アニメーション
	public const string ANIMA_PATH = "Image/avatar/anime/ssax/assets/";

	//装備した時の装備部位のバッティング判定
	public const int OCC_FACE = 1 << 0;
	public const int OCC_EYE = 1 << 1;
	public const int OCC_NOSE = 1 << 2;
	public const int OCC_MOUTH = 1 << 3;
	public const int OCC_HAIR = 1 << 4;
	public const int OCC_TOPS = 1 << 5;
	public const int OCC_BOTTOMS = 1 << 6;
	public const int OCC_SOCKS = 1 << 7;
	public const int OCC_SHOES = 1 << 8;
	public const int OCC_HAIR_ORN = 1 << 9;
	public const int OCC_NECK_ORN = 1 << 10;
	public const int OCC_HAND_ORN_R = 1 << 11;
	public const int OCC_HAND_ORN_L = 1 << 12;
	public const int OCC_FACE_ORN = 1 << 13;
	public const int OCC_WING = 1 << 14;
	/// <summary>
	/// Shares bit 13 with OCC_FACE_ORN, so a dress mask and a face-accessory mask overlap in any
	/// occupy test such as the one in setOccupy.
	/// </summary>
	public const int OCC_DRESS = 1 << 13;//顔アクセと一緒

	//アバタパーツデータ
	public const string AVA_PARTS_FACE = "face";
	/// <summary>
	/// These names are compared with the texture name stored in each st_Material, so they must
	/// equal the texture names of the animation's images.
	/// </summary>
	public const string AVA_PARTS_EYE = "eyes";
	public const string AVA_PARTS_NOSE = "nose";
	public const string AVA_PARTS_MOUTH = "mouth";
	public const string AVA_PARTS_HAIR_F = "hair_f";
	public const string AVA_PARTS_HAIR_B = "hair_b";
	public const string AVA_PARTS_HAND_L = "left";
	public const string AVA_PARTS_HAND_R = "right";
	public const string AVA_PARTS_TOPS = "tops";
	public const string AVA_PARTS_BOTTOMS = "bottoms";
	public const string AVA_PARTS_NECK_ORN = "necklace";
	public const string AVA_PARTS_SOCKS = "socks";
	public const string AVA_PARTS_FACE_ORN = "face_ac";
	public const string AVA_PARTS_HAIR_ORN = "hair_ac";
	public const string AVA_PARTS_HAIR_ORN_B = "hair_ac_b";
	public const string AVA_PARTS_WING = "wing";
	public const string AVA_PARTS_SHOES = "shoes";
	public const string AVA_PARTS_BODY = "body";
	public const string AVA_PARTS_DRESS = "dress";//ドレス

	//アバターに使われているマテリアル
	public st_Material[] s_materials;

	/// <summary>
	/// Pairs one image slot of the avatar animation with a material owned by this avatar.
	/// createAnimation fills name with that image's texture name, and it stays empty until then.
	/// </summary>
	public struct st_Material
	{
		public string name;
		public Material material;
	}

	/// <summary>
	/// Working list of worn item ids. Init allocates it, and setAnimationTexture and
	/// checkOccupyTexture refill it from the caller's list instead of keeping the caller's object.
	/// </summary>
	public UserWearAvatar wearAvatar;
	public SexEnum sexEnum;

	//アバタアニメーション
	public List<SsAnimation>	m_ani_list;

	//アバタスプライト
	public SsSprite		m_sprite;

	/// <summary>
	/// Counts finished TextureLoad coroutines, successful or not. Init and setAnimationTexture
	/// reset it to zero, so after a dressing pass it equals the loads completed since then.
	/// </summary>
	public int 				wearCount;
	public int				countMax = 14;

	/// <summary>
	/// デストロイ　マテリアル、アニメーション
	/// </summary>
	void OnDestroy( )
	{
		// Walks backwards so RemoveAt does not shift entries still to visit; passing true lets
		// DestroyImmediate destroy asset objects as well.
		for( int i = m_ani_list.Count - 1; i >= 0; i-- )
		{
			DestroyImmediate( m_ani_list[i], true );
			m_ani_list.RemoveAt( i );
		}

		// Destroys the per-avatar materials made in createMaterial; the array itself is left in
		// place.
		for( int i = s_materials.Length - 1; i >= 0; i-- )
		{
			Material.Destroy( s_materials[i].material );
		}
	}

	/// <summary>
	/// アバタを初期化
	/// </summary>
	/// <param name="pos">
	/// A <see cref="Vector3"/>
	/// </param>
	public void Init( UserWearAvatar wearAva, SexEnum sex, string aName = "")
	{
		wearCount = 0;

		//SsSpriteを取得
		m_sprite = this.gameObject.GetComponent<SsSprite>( );

		//着せ替えデータを取得
		wearAvatar = new UserWearAvatar();
		// Only item ids are copied from wearAva; seriesIds starts empty.
		wearAvatar.itemIds = new List<int>();
		wearAvatar.itemIds.Clear();
		wearAvatar.seriesIds = new List<int>();
		wearAvatar.seriesIds.Clear();

		foreach (int wav in wearAva.itemIds) {
			wearAvatar.itemIds.Add(wav);
		}

		sexEnum = sex;

		//アニメーションを取得　アニメーションが代わっても後付で対応できるように仕様。
		string animeName = "avater_base_ssa";
		// An empty aName keeps the default base animation; the name is appended to ANIMA_PATH to
		// form the Resources path.
		if (aName != string.Empty) {
			animeName = aName;
		}

		m_ani_list = new List<SsAnimation>();
		CommonFunc.Instance().debugLog(ANIMA_PATH + animeName);
		createAnimation( ANIMA_PATH + animeName );
		// setAnimation searches by the bare name and falls back to index 0 when no clone carries
		// it.
		setAnimation (animeName);
	}

	/// <summary>
	/// Returns the smallest value not less than num that is absent from idx_list, recursing once
	/// per taken value. Example: list {3, 4, 6} with num 3 finds 3 taken, then 4 taken, then 5
	/// free, so it returns 5.
	/// </summary>
	public int searchIndex(List<int> idx_list, int num)
	{
		int idx = num;

		for(int i = 0; i < idx_list.Count; i++){
			if (num == idx_list[i]) {
				idx = searchIndex(idx_list, ++num);
				break;
			}
		}

		return idx;
	}

	/// <summary>
	/// アニメーションを生成
	/// </summary>
	/// <param name="animaName">
	/// アニメーションパス
	/// </param>
	/// <returns>
	/// 生成したアニメーション
	/// </returns>
	public void createAnimation( string animaName )
	{
		//アニメーションリストに追加
		//アタッチされているマテリアルが固有の場合
		//複製してアバタ専用のマテリアルにしておく
		SsAnimation target_animation = (SsAnimation) Resources.Load( animaName );

		//アバター用マテリアルを作ってアタッチ
		createMaterial( animaName );

		SsAnimation ani = ScriptableObject.CreateInstance<SsAnimation>();

		//アニメーションクリップを複製
		ani = target_animation.clone();

		// For every image with more than five materials, replaces material slot 5 with that
		// image's avatar material and records the texture name; other images are left alone.
		// Indexing s_materials by i relies on the clone having no more images than the array,
		// which was sized from the first loaded animation.
		for( int i = 0; i < ani.ImageList.Length; i++ )
		{
			for( int j = 0; j < ani.ImageList[i].materials.Length; j++ )
			{
				if( j == 5 )
				{
					ani.ImageList[i].materials[j] = s_materials[i].material;
					s_materials[i].name = ani.ImageList[i].texture.name;
					break;
				}
			}
		}

		// The clone is kept so setAnimation can find it and OnDestroy can destroy it.
		m_ani_list.Add( ani );
	}

	/// <summary>
	/// アバタ専用のマテリアルを作成
	/// </summary>
	/// <param name="animaName">
	/// アニメーションパス
	/// </param>
	/// <returns>
	/// 生成したアニメーション
	/// </returns>
	public void createMaterial( string animaName )
	{
		CommonFunc.Instance().debugLog(animaName);
		SsAnimation target_animation = (SsAnimation)Resources.Load( animaName );

		// Materials are created once per avatar; later calls reuse the existing array, sized from
		// the first animation's image count.
		if( s_materials == null )
		{
			s_materials = new st_Material[target_animation.ImageList.Length];

			for( int i = 0; i < target_animation.ImageList.Length; i++ )
			{
				s_materials[i].name = String.Empty;
				// Each slot gets its own material showing the blank Image/null texture until a
				// part texture is loaded into it.
				s_materials[i].material = new Material( Shader.Find("Ss/NonColorMixAlpha"));
				s_materials[i].material.mainTexture = (Texture)Resources.Load( "Image/null" );
			}
		}
	}

	/// <summary>
	/// アバタのアニメーションを設定
	/// </summary>
	/// <param name="animeName">
	/// A <see cref="System.String"/>
	/// </param>
	public void setAnimation( string animeName )
	{
		int anime = 0;

		for( int i = 0; i < m_ani_list.Count; i++ )
		{
			if( m_ani_list[i].name == animeName )
			{
				anime = i;
				break;
			}
		}

		// Throws if m_ani_list is empty, because index 0 is used without a check.
		m_sprite.Animation = m_ani_list[anime];
	}

	/// <summary>
	/// アバタの上下反転
	/// </summary>
	/// <param name="flag">
	/// A <see cref="System.Boolean"/>
	/// </param>
	public void setVFlip( bool flag )
	{
		m_sprite.vFlip = flag;
	}

	/// <summary>
	/// アバタの左右反転
	/// </summary>
	/// <param name="flag">
	/// A <see cref="System.Boolean"/>
	/// </param>
	public void setHFlip( bool flag )
	{
		m_sprite.hFlip = flag;
	}

	/// <summary>
	/// アバタのアニメーションが終了していたらtrue
	/// </summary>
	/// <returns>
	/// A <see cref="System.Boolean"/>
	/// </returns>
	public bool getAnimationEnd()
	{
		return m_sprite.IsLastFrame();
	}

	/// <summary>
	/// アバタのアニメーションを再生
	/// </summary>
	public void Play()
	{
		m_sprite.Play();
	}

	/// <summary>
	/// アバタのアニメーションを一時停止
	/// </summary>
	public void Pause()
	{
		m_sprite.Pause();
	}

	/// <summary>
	/// アバタの性別を設定
	/// </summary>
	public void setSex( SexEnum sex )
	{
		sexEnum = sex;

	}

	/// <summary>
	/// アバタの着せ替えテクスチャを置き換える
	/// </summary>
    public void setAnimationTexture(UserWearAvatar wearAva=null)
    {
		wearCount = 0;
		// A null argument keeps the current item list and only reloads textures.
		if (wearAva != null)
		{
			wearAvatar.itemIds.Clear();
			wearAvatar.seriesIds.Clear();
			foreach (int wav in wearAva.itemIds)
			{
				wearAvatar.itemIds.Add(wav);
			}
		}

        //ブランク用のマテリアルを生成
        for ( int i = 0; i < s_materials.Length; i++ ) {
            // Blanks every slot first, so slots with no matching worn item show the null texture
            // instead of a previous outfit.
            s_materials[i].material.mainTexture = (Texture)Resources.Load("Image/null");
        }

        // Each slot is offered every part name, but setAvatarTexture acts only where the slot's
        // recorded name equals the part name. Front and back hair, and front and back hair
        // accessories, pass part 0 and 1 to choose the _0 or _1 file of the same item.
        for( int i = 0; i < s_materials.Length; i++ )
        {
			setAvatarTexture( ref s_materials[i], AVA_PARTS_FACE, AvatarLayerEnum.Face );
            setAvatarTexture( ref s_materials[i], AVA_PARTS_BODY );
			setAvatarTexture( ref s_materials[i], AVA_PARTS_EYE, AvatarLayerEnum.Eye );
			setAvatarTexture( ref s_materials[i], AVA_PARTS_NOSE, AvatarLayerEnum.Nose );
			setAvatarTexture( ref s_materials[i], AVA_PARTS_MOUTH, AvatarLayerEnum.Mouse );
			setAvatarTexture( ref s_materials[i], AVA_PARTS_HAIR_F, AvatarLayerEnum.Hair, 0 );
			setAvatarTexture( ref s_materials[i], AVA_PARTS_HAIR_B, AvatarLayerEnum.Hair, 1);
			setAvatarTexture( ref s_materials[i], AVA_PARTS_TOPS, AvatarLayerEnum.Tops );
			setAvatarTexture( ref s_materials[i], AVA_PARTS_BOTTOMS, AvatarLayerEnum.Bottoms );
			setAvatarTexture( ref s_materials[i], AVA_PARTS_SOCKS, AvatarLayerEnum.Socks );
			setAvatarTexture( ref s_materials[i], AVA_PARTS_SHOES, AvatarLayerEnum.Shoes );
			setAvatarTexture( ref s_materials[i], AVA_PARTS_HAIR_ORN, AvatarLayerEnum.Hair_orn, 0 );
			setAvatarTexture( ref s_materials[i], AVA_PARTS_HAIR_ORN_B, AvatarLayerEnum.Hair_orn, 1 );
			setAvatarTexture( ref s_materials[i], AVA_PARTS_NECK_ORN, AvatarLayerEnum.Neck_orn );
			setAvatarTexture( ref s_materials[i], AVA_PARTS_FACE_ORN, AvatarLayerEnum.Face_orn );
			setAvatarTexture( ref s_materials[i], AVA_PARTS_HAND_R, AvatarLayerEnum.Hand_orn_R );
			setAvatarTexture( ref s_materials[i], AVA_PARTS_HAND_L, AvatarLayerEnum.Hand_orn_L );
			setAvatarTexture( ref s_materials[i], AVA_PARTS_WING, AvatarLayerEnum.Wing );
			setAvatarTexture( ref s_materials[i], AVA_PARTS_DRESS, AvatarLayerEnum.Dress );
        }
    }

	/// <summary>
	/// アバターの着せ替えテクスチャを切り替え
	/// </summary>
	/// <param name="materials">アバターのマテリアル</param>
	/// <param name="partName">パーツの名前</param>
	/// <param name="kind">パーツの種類</param>
	public void setAvatarTexture( ref st_Material materials, string partName,AvatarLayerEnum kind, int parts=-1, int color=-1)
	{
		// Every worn item is tried against kind. If several match, several loads start on the same
		// material, and the last one to finish sets the texture.
		if( materials.name == partName )
		{
			for( int i = 0; i < wearAvatar.itemIds.Count; i++ )
			{
				checkAvatarKind( ref materials.material, wearAvatar.itemIds[i], kind, parts, color );
			}
		}
	}

	/// <summary>
	/// 身体パーツのテクスチャ種類を対象を選抜
	/// </summary>
	/// <param name="materials">アバターのマテリアル</param>
	/// <param name="partName">パーツの名前</param>
	public void setAvatarTexture( ref st_Material materials, string partName)
		{
		// The body texture comes from the Face-layer item's color, not its id. Example: color 3
		// gives avatar_body_03.png in the Texture/AVATAR/M/avatar folder under persistentDataPath.
		if( materials.name == partName )
		{
			AppGameData gameData = AppFunc.Instance().getGameData();
			foreach( int itemId in wearAvatar.itemIds )
			{
				AppAvatar avatar = gameData.getAvatarData(itemId);
				if (avatar.layer == AvatarLayerEnum.Face) {
					string target_path = "file://" + Application.persistentDataPath + "/Texture/AVATAR/M/avatar/avatar_";
					target_path += "body_" + avatar.color.ToString( "d2" ) + ".png";
					StartCoroutine( TextureLoad ( target_path, materials.material ) );
					// Only the first Face-layer item is used.
					break;
				}

			}
		}
	}

	/// <summary>
	/// パーツの種類を選抜
	/// </summary>
	/// <param name="mat"></param>
	/// <param name="wAva"></param>
	/// <param name="kind"></param>
	public void checkAvatarKind( ref Material mat, int id, AvatarLayerEnum kind, int parts = -1, int color = -1)
	{
		// Negative ids are skipped without a game-data lookup.
		if (id > -1) {
			AppGameData gameData = AppFunc.Instance().getGameData();
			AppAvatar avatar = gameData.getAvatarData(id);
			if( avatar.layer == kind )
			{
				setMaterialTexture( ref mat, id, parts, color);
			}
		}
	}

	/// <summary>
	/// アバタのマテリアルのテクスチャを設定
	/// </summary>
	/// <param name="mat">アバタのマテリアル</param>
	/// <param name="wAva">アバタの着せ替えリスト</param>
	/// <param name="index">アバタのインデックス番号</param>
	public void setMaterialTexture( ref Material mat, int id, int parts = -1, int color = -1 )
	{
		string target_path = "file://" + Application.persistentDataPath + "/Texture/AVATAR/M/avatar/avatar_";
		//パーツ\インデックス\色\パーツ
		target_path += id.ToString( "d8" );
		if (parts != -1) {
			target_path += ( "_" + parts.ToString() );
		} else {
			target_path += ( "_0" );
		}
		target_path += ".png";

		StartCoroutine( TextureLoad ( target_path, mat ) );
	}

	/// <summary>
	/// テクスチャ読込
	/// </summary>
	/// <param name="path">パス</param>
	/// <param name="index">インデックス</param>
	/// <returns></returns>
	public void textureLoad( string path, Material mat )
	{
		// Starts as a 512 by 512 texture, since OCC_HAIR_ORN is 1 << 9; LoadImage resizes it to
		// the file's size. When the file is missing, the object is swapped for the Image/null
		// resource.
		Texture2D target_texture = new Texture2D( OCC_HAIR_ORN, OCC_HAIR_ORN );

		
		if( File.Exists( path ) )
		{
			byte[] fileBin = CommonFunc.Instance().LoadBin( path );
			target_texture.LoadImage(fileBin);
		}
		else
		{
			target_texture = Resources.Load( "Image/null" ) as Texture2D;
		}

		mat.mainTexture = (Texture)target_texture;
	}

	/// <summary>
	/// WWW使ってテクスチャを読み込み
	/// </summary>
	/// <param name="path">パス</param>
	/// <param name="index">インデックス</param>
	/// <returns></returns>
	public IEnumerator TextureLoad( string path, Material mat )
	{
		// m_asynCount goes up before the request and down in both the error and success branches,
		// so each started load is matched by one decrement.
		AppManager.GetAppManager().m_asynCount++;
		using (WWW www = new WWW (path))
		{
			yield return (object)www;
			if (www.error != null)
			{
				//ロード失敗
				wearCount++;
				CommonFunc.Instance().debugLog("error:" + www.error + ":" + path);

				mat.mainTexture = Resources.Load( "Image/null" ) as Texture;
				AppManager.GetAppManager().m_asynCount--;
			}
			else
			{
				//ロード成功
				Texture2D tex = www.texture;

				//テクスチャーが存在しなければココ
				if( tex == null )
				{
					// A request without an error can still give no texture; that case also counts
					// toward wearCount and falls back to the blank texture.
					wearCount++;
					CommonFunc.Instance().debugLog("none");
					mat.mainTexture = Resources.Load( "Image/null" ) as Texture;
				}
				else
				{
					wearCount++;
					mat.mainTexture = (Texture)tex;
				}
				
				AppManager.GetAppManager().m_asynCount--;
			}
			www.Dispose ();
		}
	}

	/// <summary>
	/// パーツのリストをチェック
	/// </summary>
	public void setPartListDepth( )
	{
		for( int i = 0; i < m_ani_list.Count; i++ )
		{
		}
	}

	/// <summary>
	/// パーツの深度を変更
	/// </summary>
	/// <param name="name">
	/// A <see cref="System.String"/>
	/// </param>
	/// <param name="depth">
	/// A <see cref="System.Int32"/>
	/// </param>
	public void setPartDepth( SsAnimation animation, string name, int depth )
	{
		// Only the first part with the given name changes, and every one of its priority keyframes
		// is set to depth, so the value holds across the whole animation.
		foreach( SsPartRes parts in animation.PartList )
		{
			if( parts.Name == name )
			{
				foreach( SsIntKeyFrame prio in parts.PrioKeys )
				{
					prio.Value = depth;
				}

				break;
			}
		}
	}

	/// <summary>
	/// 着せ替え装備にオクルージョンチェック
	/// </summary>
	public void setOccupy( UserWearAvatar wAva, int id )
	{
		//AvatarDataをdbから取得
		AppGameData gameData = AppFunc.Instance().getGameData();
		// Removes from wAva each worn item that conflicts with id, then appends id, editing wAva
		// in place.
		AppAvatar avatar = gameData.getAvatarData(id);

		//オクルージョンで同時に装着できないので削除
		for( int i = wAva.itemIds.Count - 1; i >= 0; i-- )
		{
			// Walks backwards so removals do not skip entries; items of another type are always
			// kept.
			AppAvatar w_avatar = gameData.getAvatarData(wAva.itemIds[i]);
			//装備してなかったら
			if( w_avatar.type != avatar.type )
			{
				continue;
			}
			// Face, eye, nose, mouth and hair allow one item per type, so any same-type item is
			// removed. Other types are removed only when the two occupy masks share a bit.
			switch (w_avatar.type) {
			case AvatarTypeEnum.Face:
				wAva.itemIds.RemoveAt( i );
				break;
			case AvatarTypeEnum.Eye:
				wAva.itemIds.RemoveAt( i );
				break;
			case AvatarTypeEnum.Nose:
				wAva.itemIds.RemoveAt( i );
				break;
			case AvatarTypeEnum.Mouth:
				wAva.itemIds.RemoveAt( i );
				break;
			case AvatarTypeEnum.Hair:
				wAva.itemIds.RemoveAt( i );
				break;
			default:
				// Example: same-type masks OCC_TOPS and OCC_TOPS|OCC_BOTTOMS share bit 5, so the
				// old item goes. OCC_HAIR_ORN and OCC_FACE_ORN share no bit, so both stay.
				if( ( avatar.occupy & w_avatar.occupy ) > 0 )
				{
					wAva.itemIds.RemoveAt( i );
				}
				break;
			}
		}
		// A re-selected face, eye, nose, mouth or hair item is removed above and re-added here, so
		// it ends up last without a duplicate.
		wAva.itemIds.Add( id );
	}

	/// <summary>
	/// 着せ替え装備にオクルージョンチェック
	/// </summary>
	public void checkOccupyTexture( UserWearAvatar wAva )
	{
		//AvatarDataをdbから取得
		AppGameData gameData = AppFunc.Instance().getGameData();
		// Collects ids of face, eye, nose, mouth and hair items covered by another worn item's
		// occupy mask. Only wearAvatar is pruned; wAva is left unchanged.
		List<int> occIDs = new List<int>();

		wearAvatar.itemIds.Clear();
		wearAvatar.seriesIds.Clear();

		foreach (int wav in wAva.itemIds) {
			wearAvatar.itemIds.Add(wav);
		}

		//オクルージョンをチェックして被っていたら色を変える
		//または装着できないようにする。
		for( int i = 0; i < wearAvatar.itemIds.Count; i++ )
		{
			// An item acts as a coverer only when its type compares not above None; the inner loop
			// then skips items whose type compares below None.
			AppAvatar base_avatar = gameData.getAvatarData(wearAvatar.itemIds[i]);

			//装備されてなかったらスルー
			if( base_avatar.type > AvatarTypeEnum.None )
			{
				continue;
			}

			for( int j = 0; j < wearAvatar.itemIds.Count; j++ )
			{
				AppAvatar avatar = gameData.getAvatarData(wearAvatar.itemIds[j]);
				if( avatar.type < AvatarTypeEnum.None )
				{
					continue;
				}
				// Each of the five types is tested against its own bit in the coverer's mask;
				// items of any other type never enter occIDs.
				switch (avatar.type) {
				case AvatarTypeEnum.Face:
					if( ( base_avatar.occupy & OCC_FACE ) > 0 )
					{
						occIDs.Add( avatar.id );
					}
					break;
				case AvatarTypeEnum.Eye:
					if( ( base_avatar.occupy & OCC_EYE ) > 0 )
					{
						occIDs.Add( avatar.id );
					}
					break;
				case AvatarTypeEnum.Nose:
					if( ( base_avatar.occupy & OCC_NOSE ) > 0 )
					{
						occIDs.Add( avatar.id );
					}
					break;
				case AvatarTypeEnum.Mouth:
					if( ( base_avatar.occupy & OCC_MOUTH ) > 0 )
					{
						occIDs.Add( avatar.id );
					}
					break;
				case AvatarTypeEnum.Hair:
					if( ( base_avatar.occupy & OCC_HAIR ) > 0 )
					{
						occIDs.Add( avatar.id );
					}
					break;
				}
			}
		}

		// The backward walk removes each id listed in occIDs. The break stops after one match, so
		// repeated entries in occIDs cause no extra removal.
		for( int i = wearAvatar.itemIds.Count - 1; i >= 0; i-- )
		{
			foreach( int occ in occIDs )
			{
				if( wearAvatar.itemIds[i] == occ )
				{
					wearAvatar.itemIds.RemoveAt( i );
					break;
				}
			}
		}
	}
}

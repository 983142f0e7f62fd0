/*
 * Converts server response data into the game's data objects: circles, weddings, board and chat
 * logs, billing and shop items, crop results, notices, histories, banners and gacha. The data
 * arrives as IDictionary records or as IList collections of them. Each field is first set to a
 * default, then overwritten when its key holds a non-null value, converted through ToString and
 * then int.Parse, bool.Parse or an enum cast. List methods append one new object per record to the
 * caller's list without clearing it, while single-record methods overwrite fields of the object
 * passed in. If a present value is not integer text, int.Parse throws and the loop stops, leaving
 * records added so far in the target list.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// ゲーム共通データクラス
/// </summary>
public partial class AppGameData
{
	/// <summary>
	/// Parses every record into a temporary list first, then decides which circles reach
	/// circleData. Without uStateList, all parsed circles are appended in response order. With
	/// uStateList, only entries whose userId equals uid are used, and for each the first parsed
	/// circle with the same idx is appended. The output therefore follows uStateList order.
	/// Example: uid 7 with entries (7, idx 3), (8, idx 4), (7, idx 9) appends circles 3 and 9, and
	/// appends only 3 if no record has idx 9.
	/// </summary>
	public void setCircleSimpleCircle( ref List<CircleSimpleCircle> circleData, IList lists, List<CircleUserData> uStateList = null, int uid = -1 )
	{
		// retData holds every parsed circle, whether or not it is later filtered out.
		List<CircleSimpleCircle> retData = new List<CircleSimpleCircle>();

		foreach( IDictionary data in lists )
		{
			CircleSimpleCircle circle = new CircleSimpleCircle();
			
			// Each field gets its default before the optional read, so a missing or null key
			// leaves 0 or an empty string on the new circle rather than failing.
			circle.setIdx( 0 );
			if( true == data.Contains( "circle_idx" ) &&
			   null != data[ "circle_idx" ] )
			{
				circle.setIdx( int.Parse( data[ "circle_idx" ].ToString() ) );
			}
			
			circle.setId( 0 );
			if( true == data.Contains( "circle_id" ) &&
			   null != data[ "circle_id" ] )
			{
				circle.setId( int.Parse( data[ "circle_id" ].ToString() ) );
			}
			
			circle.setName( string.Empty );
			if( true == data.Contains( "circle_name" ) &&
			   null != data[ "circle_name" ] )
			{
				circle.setName( data[ "circle_name" ].ToString() );
			}
			
			circle.setComment( string.Empty );
			if( true == data.Contains( "comment" ) &&
			   null != data[ "comment" ] )
			{
				circle.setComment( data[ "comment" ].ToString() );
			}
			
			circle.setMemberNum( 0 );
			if( true == data.Contains( "member_num" ) &&
			   null != data[ "member_num" ] )
			{
				circle.setMemberNum( int.Parse( data[ "member_num" ].ToString() ) );
			}
			
			circle.setMemberCap( 0 );
			if( true == data.Contains( "member_cap" ) &&
			   null != data[ "member_cap" ] )
			{
				circle.setMemberCap( int.Parse( data[ "member_cap" ].ToString() ) );
			}
			
			circle.setCategory( 0 );
			if( true == data.Contains( "category" ) &&
			   null != data[ "category" ] )
			{
				circle.setCategory( int.Parse( data[ "category" ].ToString() ) );
			}
			
			circle.setUserId( 0 );
			if( true == data.Contains( "user_id" ) &&
			   null != data[ "user_id" ] )
			{
				circle.setUserId( int.Parse( data[ "user_id" ].ToString() ) );
			}
			
			circle.setUserName( string.Empty );
			if( true == data.Contains( "name" ) &&
			   null != data[ "name" ] )
			{
				circle.setUserName( data[ "name" ].ToString() );
			}
			
			circle.setUserLevel( 0 );
			if( true == data.Contains( "level" ) &&
			   null != data[ "level" ] )
			{
				circle.setUserLevel( int.Parse( data[ "level" ].ToString() ) );
			}
			
			// A missing sex falls back to SexEnum.Man; a present number is cast straight to
			// SexEnum, so a value with no named member is stored as it is.
			circle.setUserSex( SexEnum.Man );
			if( true == data.Contains( "sex" ) &&
			   null != data[ "sex" ] )
			{
				circle.setUserSex( ( SexEnum )int.Parse( data[ "sex" ].ToString() ) );
			}
			
			// The avatar value is cast with no Contains or null check. The new wear avatar gets
			// empty item and series lists before the user data's setWearAvatar reads avatarData
			// into it.
			IDictionary avatarData = (IDictionary)data[ "avatar" ];
			circle.wearAvatar = new UserWearAvatar();
			circle.wearAvatar.itemIds = new List<int>();
			circle.wearAvatar.seriesIds = new List<int>();
			AppFunc.Instance().getUserData().setWearAvatar( avatarData, circle.wearAvatar );

			retData.Add( circle );
		}

		// A null uStateList means no filtering: every parsed circle is appended and its name is
		// written to the debug log.
		if( null == uStateList )
		{
			for(int i = 0; i < retData.Count; i++)
			{
				circleData.Add( retData[i] );
				CommonFunc.Instance().debugLog( retData[ i ].name );
			}
		}
		else
		{
			// The outer loop runs over uStateList, not over the parsed circles, which is why the
			// appended order comes from uStateList.
			foreach( CircleUserData data in uStateList )
			{
				if( data.userId != uid )
				{
					continue;
				}

				for(int i = 0; i < retData.Count; i++)
				{
					if( data.idx != retData[ i ].idx )
					{
						continue;
					}

					circleData.Add( retData[ i ] );
					// break stops at the first parsed circle with a matching idx, so each matching
					// state entry adds at most one circle. Two state entries sharing an idx add
					// that circle twice.
					break;
				}
			}
		}
	}
	
	/// <summary>
	/// Fills the fields of the passed WeddingOwn from one record instead of building a new object.
	/// couple_idx defaults to -1, while user_id and attend default to 0.
	/// </summary>
	public void setWeddingOwn( ref WeddingOwn wedData, IDictionary data )
	{
		wedData.setCoupleIdx( -1 );
		if( true == data.Contains( "couple_idx" ) &&
		   	null != data[ "couple_idx" ] )
		{
			wedData.setCoupleIdx( int.Parse( data[ "couple_idx" ].ToString() ) );
		}
		
		wedData.setUserId( 0 );
		if( true == data.Contains( "user_id" ) &&
		   	null != data[ "user_id" ] )
		{
			wedData.setUserId( int.Parse( data[ "user_id" ].ToString() ) );
		}
		
		wedData.setAttend( 0 );
		if( true == data.Contains( "attend" ) &&
		   	null != data[ "attend" ] )
		{
			wedData.setAttend( int.Parse( data[ "attend" ].ToString() ) );
		}
		
		// Both date fields fall back to the fixed string 1970-01-01 00:00:00. They are checked
		// only for null, not with Contains.
		wedData.setMarriageDttm( "1970-01-01 00:00:00" );
		if( null != data[ "marriage_dttm" ] )
		{
			wedData.setMarriageDttm( data[ "marriage_dttm" ].ToString() );
		}
		
		wedData.setExpiryDttm( "1970-01-01 00:00:00" );
		if( null != data[ "expiry_dttm" ] )
		{
			wedData.setExpiryDttm( data[ "expiry_dttm" ].ToString() );
		}
	}
	
	/// <summary>
	/// Builds one WeddingOther per record and appends it to wedData. It uses the same -1 and 0
	/// defaults and fixed date fallback as setWeddingOwn, plus a bless count.
	/// </summary>
	public void setWeddingOther( ref List<WeddingOther> wedData, IList lists )
	{
		foreach( IDictionary data in lists )
		{
			WeddingOther wedOther = new WeddingOther();

			wedOther.setCoupleIdx( -1 );
			if( true == data.Contains( "couple_idx" ) &&
			   	null != data[ "couple_idx" ] )
			{
				wedOther.setCoupleIdx( int.Parse( data[ "couple_idx" ].ToString() ) );
			}
			
			wedOther.setAttend( 0 );
			if( true == data.Contains( "attend" ) &&
			   	null != data[ "attend" ] )
			{
				wedOther.setAttend( int.Parse( data[ "attend" ].ToString() ) );
			}
			
			wedOther.setBless( 0 );
			if( true == data.Contains( "bless" ) &&
			   	null != data[ "bless" ] )
			{
				wedOther.setBless( int.Parse( data[ "bless" ].ToString() ) );
			}
			
			wedOther.setMarriageDttm( "1970-01-01 00:00:00" );
			if( null != data[ "marriage_dttm" ] )
			{
				wedOther.setMarriageDttm( data[ "marriage_dttm" ].ToString() );
			}
			
			wedOther.setExpiryDttm( "1970-01-01 00:00:00" );
			if( null != data[ "expiry_dttm" ] )
			{
				wedOther.setExpiryDttm( data[ "expiry_dttm" ].ToString() );
			}
			
			// user_ids must be present and be a list: it is cast and iterated with no check. Each
			// element is converted through ToString and int.Parse, so a non-integer entry throws.
			wedOther.userIds = new List<int>();
			IList users = (IList)data[ "user_ids" ];
			foreach( var userId in users )
			{
				wedOther.userIds.Add( int.Parse( userId.ToString() ) );
			}

			wedData.Add( wedOther );
		}
	}

	/// <summary>
	/// Turns each board topic record into a BoardTopicListInfo with shortened single-line text and
	/// a short time label, and appends it to logs. status is cast to BBSStateKind, with None as the
	/// fallback.
	/// </summary>
	public void setBoardLog( ref List<BoardTopicListInfo> logs, IList lists )
	{
		foreach( IDictionary data in lists )
		{
			BoardTopicListInfo log = new BoardTopicListInfo();
			
			log.setIdx( 0 );
			if( true == data.Contains( "idx" ) &&
			   	null != data[ "idx" ] )
			{
				log.setIdx( int.Parse( data[ "idx" ].ToString() ) );
			}
			
			log.setUserId( 0 );
			if( true == data.Contains( "writer_user_id" ) &&
			   	null != data[ "writer_user_id" ] )
			{
				log.setUserId( int.Parse( data[ "writer_user_id" ].ToString() ) );
			}
			
			log.setState( BBSStateKind.None );
			if( true == data.Contains( "status" ) &&
			   	null != data[ "status" ] )
			{
				log.setState( ( BBSStateKind )int.Parse( data[ "status" ].ToString() ) );
			}
			
			log.goodNum = 0;
			if( true == data.Contains( "good_num" ) &&
			   	null != data[ "good_num" ] )
			{
				log.goodNum = int.Parse( data[ "good_num" ].ToString() );
			}
			
			log.good = 0;
			if( true == data.Contains( "good" ) &&
			   	null != data[ "good" ] )
			{
				log.good = int.Parse( data[ "good" ].ToString() );
			}
			
			// text is checked only for null. Newline characters are removed, then the text is cut
			// to its first 32 characters; Length and Substring count UTF-16 code units. Example: a
			// 40-character text with two newlines becomes 38 characters, then is cut to 32.
			string text = string.Empty;
			if( null != data[ "text" ] )
			{
				text = data[ "text" ].ToString();
			}
			text = text.Replace( "\n", string.Empty );
			
			if( text.Length > 32 )
			{
				text = text.Substring( 0, 32 );
			}
			
			log.setText( text );
			
			// create_dttm is required: ToString is called on it with no check. Elements 1 to 4 of
			// the splitDateTime array are joined as a/b c:d, each padded to two digits. Values 3,
			// 7, 9 and 5 give 03/07 09:05; element 0 is not used.
			int[] dateTime = CommonFunc.Instance().splitDateTime( data[ "create_dttm" ].ToString(), false );
			
			string date = string.Empty;
			date += dateTime[ 1 ].ToString( "d2" ) + "/";
			date += dateTime[ 2 ].ToString( "d2" ) + " ";
			date += dateTime[ 3 ].ToString( "d2" ) + ":";
			date += dateTime[ 4 ].ToString( "d2" );
			log.setTime( date );
			
			log.replyNum = 0;
			if( true == data.Contains( "reply_num" ) &&
			   	null != data[ "reply_num" ] )
			{
				log.replyNum = int.Parse( data[ "reply_num" ].ToString() );
			}
			
			log.newReply = 0;
			if( true == data.Contains( "new_reply" ) &&
			   	null != data[ "new_reply" ] )
			{
				log.newReply = int.Parse( data[ "new_reply" ].ToString() );
			}

			logs.Add( log );
		}
	}

	/// <summary>
	/// Same shape as setBoardLog but for chat entries: text loses its newlines and is cut to 32
	/// characters, and create_dttm becomes the same two-digit time label.
	/// </summary>
	public void setChatLog( ref List<ChatLog> logs, IList lists )
	{
		foreach( IDictionary data in lists )
		{
			ChatLog log = new ChatLog();

			log.setUserId( 0 );
			if( true == data.Contains( "user_id" ) &&
			   	null != data[ "user_id" ] )
			{
				log.setUserId( int.Parse( data[ "user_id" ].ToString() ) );
			}
			
			log.setIdx( 0 );
			if( true == data.Contains( "idx" ) &&
			   	null != data[ "idx" ] )
			{
				log.setIdx( int.Parse( data[ "idx" ].ToString() ) );
			}
			
			log.setState( BBSStateKind.None );
			if( true == data.Contains( "status" ) &&
			   	null != data[ "status" ] )
			{
				log.setState( ( BBSStateKind )int.Parse( data[ "status" ].ToString() ) );
			}
			
			// Here good is read with bool.Parse, so its text must be true or false in any letter
			// case. A numeric value such as 1 throws, unlike the integer good in setBoardLog.
			log.setGoodFlag( false );
			if( true == data.Contains( "good" ) &&
			   	null != data[ "good" ] )
			{
				log.setGoodFlag( bool.Parse( data[ "good" ].ToString() ) );
			}
			
			string text = string.Empty;
			if( null != data[ "text" ] )
			{
				text = data[ "text" ].ToString();
			}
			text = text.Replace( "\n", string.Empty );
			
			if( text.Length > 32 )
			{
				text = text.Substring( 0, 32 );
			}
			
			log.setContent( text );
			
			int[] dateTime = CommonFunc.Instance().splitDateTime( data[ "create_dttm" ].ToString(), false );
			
			string date = string.Empty;
			date += dateTime[ 1 ].ToString( "d2" ) + "/";
			date += dateTime[ 2 ].ToString( "d2" ) + " ";
			date += dateTime[ 3 ].ToString( "d2" ) + ":";
			date += dateTime[ 4 ].ToString( "d2" );
			log.setTime( date );

			logs.Add( log );
		}
	}
	
	/// <summary>
	/// Builds one ChatUser per record. The speech_num key is stored in remark, and present_dttm
	/// falls back to the fixed 1970 string when null.
	/// </summary>
	public void setChatUser( ref List<ChatUser> users, IList lists )
	{
		foreach( IDictionary data in lists )
		{
			ChatUser user = new ChatUser();
			
			user.userId = 0;
			if( true == data.Contains( "user_id" ) &&
			   	null != data[ "user_id" ] )
			{
				user.userId = int.Parse( data[ "user_id" ].ToString() );
			}
			
			user.menuId = 0;
			if( true == data.Contains( "menu_id" ) &&
			   	null != data[ "menu_id" ] )
			{
				user.menuId = int.Parse( data[ "menu_id" ].ToString() );
			}
			
			user.friendShip = 0;
			if( true == data.Contains( "friendship" ) &&
			   	null != data[ "friendship" ] )
			{
				user.friendShip = int.Parse( data[ "friendship" ].ToString() );
			}
			
			user.remark = 0;
			if( true == data.Contains( "speech_num" ) &&
			   	null != data[ "speech_num" ] )
			{
				user.remark = int.Parse( data[ "speech_num" ].ToString() );
			}
			
			user.presentDttm = "1970-01-01 00:00:00";
			if( null != data[ "present_dttm" ] )
			{
				user.presentDttm = data[ "present_dttm" ].ToString();
			}
			
			users.Add( user );
		}
	}
	
	/// <summary>
	/// Each record pairs a chat log index, read from log_idx, with a user_id; missing keys give 0.
	/// </summary>
	public void setChatGood( ref List<ChatGood> goods, IList lists )
	{
		foreach( IDictionary data in lists )
		{
			ChatGood good = new ChatGood();
			
			good.idx = 0;
			if( true == data.Contains( "log_idx" ) &&
			   	null != data[ "log_idx" ] )
			{
				good.idx = int.Parse( data[ "log_idx" ].ToString() );
			}
			
			good.userId = 0;
			if( true == data.Contains( "user_id" ) &&
			   	null != data[ "user_id" ] )
			{
				good.userId = int.Parse( data[ "user_id" ].ToString() );
			}

			goods.Add( good );
		}
	}
	
	/// <summary>
	/// Maps store product records to BillingItem. product_id is kept as a string for the in-app
	/// purchase id, while gold and price are parsed as integers.
	/// </summary>
	public void setBillingData( ref List<BillingItem> items, IList lists )
	{
		foreach( IDictionary data in lists )
		{
			BillingItem item = new BillingItem();

			item.setInAppPurchaseId( string.Empty );
			if( true == data.Contains( "product_id" ) &&
			   	null != data[ "product_id" ] )
			{
				item.setInAppPurchaseId( data[ "product_id" ].ToString() );
			}

			item.setName( string.Empty );
			if( true == data.Contains( "name" ) &&
			   	null != data[ "name" ] )
			{
				item.setName( data[ "name" ].ToString() );
			}

			item.setGold( 0 );
			if( true == data.Contains( "gold" ) &&
			   	null != data[ "gold" ] )
			{
				item.setGold( int.Parse( data[ "gold" ].ToString() ) );
			}

			item.setPrice( 0 );
			if( true == data.Contains( "price" ) &&
			   	null != data[ "price" ] )
			{
				item.setPrice( int.Parse( data[ "price" ].ToString() ) );
			}

			item.text = string.Empty;
			if( true == data.Contains( "text" ) &&
			   	null != data[ "text" ] )
			{
				item.text = data[ "text" ].ToString();
			}

			item.imagePath = string.Empty;
			if( true == data.Contains( "image_path" ) &&
			   	null != data[ "image_path" ] )
			{
				item.imagePath = data[ "image_path" ].ToString();
			}

			items.Add( item );
		}
	}
	
	/// <summary>
	/// Builds each ShopProduct from its record. It keeps the new-mark date only while it lies ahead
	/// of server time, and fills an empty name or text from the master data for the item's kind.
	/// </summary>
	public void setShopProduct( ref List<ShopProduct> items, IList lists )
	{
		foreach( IDictionary data in lists )
		{
			ShopProduct item = new ShopProduct();

			item.setId( 0 );
			if( true == data.Contains( "id" ) &&
			   	null != data[ "id" ] )
			{
				item.setId( int.Parse( data[ "id" ].ToString() ) );
			}

			item.setPaymentType( 0 );
			if( true == data.Contains( "payment_type" ) &&
			   	null != data[ "payment_type" ] )
			{
				item.setPaymentType( int.Parse( data[ "payment_type" ].ToString() ) );
			}

			item.setPrice( 0 );
			if( true == data.Contains( "price" ) &&
			   	null != data[ "price" ] )
			{
				item.setPrice( int.Parse( data[ "price" ].ToString() ) );
			}

			item.setLimitType( 0 );
			if( true == data.Contains( "limit_type" ) &&
			   	null != data[ "limit_type" ] )
			{
				item.setLimitType( int.Parse( data[ "limit_type" ].ToString() ) );
			}
			
			item.setLimitNum( 0 );
			if( true == data.Contains( "limit_num" ) &&
			   	null != data[ "limit_num" ] )
			{
				item.setLimitNum( int.Parse( data[ "limit_num" ].ToString() ) );
			}
			
			item.setWeather( 0 );
			if( true == data.Contains( "weather" ) &&
			   	null != data[ "weather" ] )
			{
				item.setWeather( int.Parse( data[ "weather" ].ToString() ) );
			}

			item.setStDttm( string.Empty );
			if( null != data[ "st_dttm" ] )
			{
				item.setStDttm( data[ "st_dttm" ].ToString() );
			}
			
			item.setEdDttm( string.Empty );
			if( null != data[ "ed_dttm" ] )
			{
				item.setEdDttm( data[ "ed_dttm" ].ToString() );
			}

			// newDttm stays empty unless new_dttm, parsed by setDateTime, is later than
			// CommonFunc's server request time; an equal or earlier moment drops the mark.
			// Example: a new_dttm one day after the request time is kept, one a day before is not.
			item.setNewDttm( string.Empty );
			string newDate = string.Empty;
			if( null != data[ "new_dttm" ] )
			{
				newDate = data[ "new_dttm" ].ToString();

				System.DateTime newDateTime = CommonFunc.Instance().setDateTime( newDate, false );
				System.DateTime nowDataTime = CommonFunc.Instance().getServerRequestTime();
				
				if( newDateTime > nowDataTime )
				{
					item.setNewDttm( newDate );
				}
			}

			item.setImagePath( string.Empty );
			if( null != data[ "image_path" ] )
			{
				item.setImagePath( data[ "image_path" ].ToString() );
			}
			
			// item_kind defaults to Crop, so a record without it is looked up as a crop in the
			// switch below.
			item.setItemKind( ItemKind.Crop );
			if( true == data.Contains( "item_kind" ) &&
			   	null != data[ "item_kind" ] )
			{
				item.setItemKind( ( ItemKind )int.Parse( data[ "item_kind" ].ToString() ) );
			}
			
			item.setItemId( 0 );
			if( true == data.Contains( "item_id" ) &&
			   	null != data[ "item_id" ] )
			{
				item.setItemId( int.Parse( data[ "item_id" ].ToString() ) );
			}

			item.setOwned( 0 );
			if( true == data.Contains( "owned" ) &&
			   	null != data[ "owned" ] )
			{
				item.setOwned( int.Parse( data[ "owned" ].ToString() ) );
			}

			item.setBuyable( 0 );
			if( true == data.Contains( "buyable" ) &&
			   	null != data[ "buyable" ] )
			{
				item.setBuyable( int.Parse( data[ "buyable" ].ToString() ) );
			}
			
			// name needs both Contains and a non-null value, while text is checked only for null.
			// Either stays empty when absent, and an empty value triggers the master data
			// fallback.
			string name = string.Empty;
			if( true == data.Contains( "name" ) &&
			   	null != data[ "name" ] )
			{
				name = data[ "name" ].ToString();
			}
			
			string text = string.Empty;
			if( null != data[ "text" ] )
			{
				text = data[ "text" ].ToString();
			}

			// For each of the four handled kinds, the master record is fetched by itemId, and its
			// name or explanation replaces only an empty server value. A non-empty server value is
			// kept. Any other kind leaves name and text as read. The lookup runs even when both
			// values are already set.
			switch( item.itemKind )
			{
			case ItemKind.Crop:
				AppCrop cropData = getCropData( item.itemId );

				if( string.Empty == name )
				{
					name = cropData.name;
				}

				if( string.Empty == text )
				{
					text = cropData.explanation;
				}
				break;
			case ItemKind.Object:
				AppObject objData = getObjectData( item.itemId );
				
				if( string.Empty == name )
				{
					name = objData.name;
				}
				
				if( string.Empty == text )
				{
					text = objData.explanation;
				}
				break;
			case ItemKind.Avatar:
				AppAvatar avatarData = getAvatarData( item.itemId );
				
				if( string.Empty == name )
				{
					name = avatarData.name;
				}
				
				if( string.Empty == text )
				{
					text = avatarData.explanation;
				}
				break;
			case ItemKind.Item:
				AppItem appItemData = getItemData( item.itemId );
				
				if( string.Empty == name )
				{
					name = appItemData.name;
				}
				
				if( string.Empty == text )
				{
					text = appItemData.explanation;
				}
				break;
			}
			
			item.setName( name );
			item.setText( text );

			items.Add( item );
		}
	}

	/// <summary>
	/// Parses harvest records: crop_id becomes id, and rank defaults to CropRankEnum.B, with a
	/// present number cast to the enum unchecked.
	/// </summary>
	public void setCropHarvstInfo( ref List<CropHarvstInfo> datas, IList lists )
	{
		foreach( IDictionary data in lists )
		{
			CropHarvstInfo info = new CropHarvstInfo();

			info.id = 0;
			if( true == data.Contains( "crop_id" ) &&
			   	null != data[ "crop_id" ] )
			{
				info.id = int.Parse( data[ "crop_id" ].ToString() );
			}

			info.fieldId = 0;
			if( true == data.Contains( "field_id" ) &&
			   	null != data[ "field_id" ] )
			{
				info.fieldId = int.Parse( data[ "field_id" ].ToString() );
			}

			info.rank = CropRankEnum.B;
			if( true == data.Contains( "rank" ) &&
			   	null != data[ "rank" ] )
			{
				info.rank = ( CropRankEnum )int.Parse( data[ "rank" ].ToString() );
			}

			info.exp = 0;
			if( true == data.Contains( "exp" ) &&
			   	null != data[ "exp" ] )
			{
				info.exp = int.Parse( data[ "exp" ].ToString() );
			}

			info.num = 0;
			if( true == data.Contains( "num" ) &&
			   	null != data[ "num" ] )
			{
				info.num = int.Parse( data[ "num" ].ToString() );
			}

			info.sold = 0;
			if( true == data.Contains( "sold" ) &&
			   	null != data[ "sold" ] )
			{
				info.sold = int.Parse( data[ "sold" ].ToString() );
			}

			info.value = 0;
			if( true == data.Contains( "value" ) &&
			   	null != data[ "value" ] )
			{
				info.value = int.Parse( data[ "value" ].ToString() );
			}

			datas.Add( info );
		}
	}

	/// <summary>
	/// Parses sale records; the rank is taken from the status key rather than a rank key, with
	/// CropRankEnum.B as the fallback.
	/// </summary>
	public void setCropSellInfo( ref List<CropSellInfo> datas, IList lists )
	{
		foreach( IDictionary data in lists )
		{
			CropSellInfo info = new CropSellInfo();

			info.id = 0;
			if( true == data.Contains( "id" ) &&
			   	null != data[ "id" ] )
			{
				info.id = int.Parse( data[ "id" ].ToString() );
			}

			info.rank = CropRankEnum.B;
			if( true == data.Contains( "status" ) &&
			   	null != data[ "status" ] )
			{
				info.rank = ( CropRankEnum )int.Parse( data[ "status" ].ToString() );
			}

			info.num = 0;
			if( true == data.Contains( "num" ) &&
			   	null != data[ "num" ] )
			{
				info.num = int.Parse( data[ "num" ].ToString() );
			}

			info.price = 0;
			if( true == data.Contains( "price" ) &&
			   	null != data[ "price" ] )
			{
				info.price = int.Parse( data[ "price" ].ToString() );
			}

			datas.Add( info );
		}
	}
	
	/// <summary>
	/// Builds one NoticeList per record, with 0 or empty-string defaults for id, title, kind and
	/// the start and end times.
	/// </summary>
	public void setNoticeList( ref List<NoticeList> notices, IList lists )
	{
		foreach( IDictionary data in lists )
		{
			NoticeList notice = new NoticeList();

			notice.id = 0;
			if( true == data.Contains( "id" ) &&
			   	null != data[ "id" ] )
			{
				notice.id = int.Parse( data[ "id" ].ToString() );
			}

			notice.title = string.Empty;
			if( true == data.Contains( "title" ) &&
			   	null != data[ "title" ] )
			{
				notice.title = data[ "title" ].ToString();
			}

			notice.kind = 0;
			if( true == data.Contains( "kind" ) &&
			   	null != data[ "kind" ] )
			{
				notice.kind = int.Parse( data[ "kind" ].ToString() );
			}

			notice.stDttm = string.Empty;
			if( null != data[ "st_dttm" ] )
			{
				notice.stDttm = data[ "st_dttm" ].ToString();
			}
			
			notice.edDttm = string.Empty;
			if( null != data[ "ed_dttm" ] )
			{
				notice.edDttm = data[ "ed_dttm" ].ToString();
			}

			// checked has no default: it must be present as integer text, or the conversion throws
			// and ends the loop.
			notice.checke = int.Parse( data[ "checked" ].ToString() );

			notices.Add( notice );
		}
	}

	/// <summary>
	/// Appends one UserHistory per record. dttm is kept as received, or set to the fixed 1970
	/// string when null.
	/// </summary>
	public void setUserHistory( ref List<UserHistory> historys, IList lists )
	{
		foreach( IDictionary data in lists )
		{
			UserHistory history = new UserHistory();

			history.sendUserId = 0;
			if( true == data.Contains( "send_user_id" ) &&
			   	null != data[ "send_user_id" ] )
			{
				history.sendUserId = int.Parse( data[ "send_user_id" ].ToString() );
			}

			history.text = string.Empty;
			if( true == data.Contains( "text" ) &&
			   	null != data[ "text" ] )
			{
				history.text = data[ "text" ].ToString();
			}
			
			history.dttm = "1970-01-01 00:00:00";
			if( null != data[ "dttm" ] )
			{
				history.dttm = data[ "dttm" ].ToString();
			}
			
			historys.Add( history );
		}
	}
	
	/// <summary>
	/// Works like setUserHistory, except that dttm is split and rebuilt in a fixed layout before it
	/// is stored.
	/// </summary>
	public void setCoupleHistory( ref List<CoupleHistory> historys, IList lists )
	{
		foreach( IDictionary data in lists )
		{
			CoupleHistory history = new CoupleHistory();

			history.userId = 0;
			if( true == data.Contains( "user_id" ) &&
			   	null != data[ "user_id" ] )
			{
				history.userId = int.Parse( data[ "user_id" ].ToString() );
			}

			history.text = string.Empty;
			if( true == data.Contains( "text" ) &&
			   	null != data[ "text" ] )
			{
				history.text = data[ "text" ].ToString();
			}
			
			string dtData = "1970-01-01 00:00:00";
			if( null != data[ "dttm" ] )
			{
				dtData = data[ "dttm" ].ToString();
			}
			// Elements 0 to 4 of the split are joined as a/b/c d:e, with the first padded to four
			// digits and the rest to two. Values 5, 3, 7, 9 and 5 give 0005/03/07 09:05. A null
			// dttm splits the fixed 1970 string instead.
			int[] dt = CommonFunc.Instance().splitDateTime( dtData, false );
			dtData = string.Empty;
			dtData += dt[ 0 ].ToString( "d4" ) + "/";
			dtData += dt[ 1 ].ToString( "d2" ) + "/";
			dtData += dt[ 2 ].ToString( "d2" ) + " ";
			dtData += dt[ 3 ].ToString( "d2" ) + ":";
			dtData += dt[ 4 ].ToString( "d2" );
			history.dttm = dtData;
			
			historys.Add( history );
		}
	}

	/// <summary>
	/// Appends one CircleHistory per record, copying idx, type, the two integer parameters and
	/// text, with 0 or empty defaults.
	/// </summary>
	public void setCircleHistory( ref List<CircleHistory> historys, IList lists )
	{
		foreach( IDictionary data in lists )
		{
			CircleHistory history = new CircleHistory();
			
			history.idx = 0;
			if( true == data.Contains( "idx" ) &&
			   	null != data[ "idx" ] )
			{
				history.idx = int.Parse( data[ "idx" ].ToString() );
			}
			
			history.type = 0;
			if( true == data.Contains( "type" ) &&
			   	null != data[ "type" ] )
			{
				history.type = int.Parse( data[ "type" ].ToString() );
			}
			
			history.param0 = 0;
			if( true == data.Contains( "param_0" ) &&
			   	null != data[ "param_0" ] )
			{
				history.param0 = int.Parse( data[ "param_0" ].ToString() );
			}
			
			history.param1 = 0;
			if( true == data.Contains( "param_1" ) &&
			   	null != data[ "param_1" ] )
			{
				history.param1 = int.Parse( data[ "param_1" ].ToString() );
			}
			
			history.text = string.Empty;
			if( true == data.Contains( "text" ) &&
			   	null != data[ "text" ] )
			{
				history.text = data[ "text" ].ToString();
			}
			
			history.dttm = "1970-01-01 00:00:00";
			if( null != data[ "dttm" ] )
			{
				history.dttm = data[ "dttm" ].ToString();
			}
			
			historys.Add( history );
		}
	}

	/// <summary>
	/// Fills the passed NoticeInfo from a single record. link is cast to LinkKind, with None as the
	/// fallback.
	/// </summary>
	public void setNoticeInfo( ref NoticeInfo info, IDictionary data )
	{
		info.id = 0;
		if( true == data.Contains( "id" ) &&
		   	null != data[ "id" ] )
		{
			info.id = int.Parse( data[ "id" ].ToString() );
		}
		
		info.title = string.Empty;
		if( true == data.Contains( "title" ) &&
		   	null != data[ "title" ] )
		{
			info.title = data[ "title" ].ToString();
		}
		
		info.text = string.Empty;
		if( true == data.Contains( "text" ) &&
		   	null != data[ "text" ] )
		{
			info.text = data[ "text" ].ToString();
		}

		info.link = LinkKind.None;
		if( true == data.Contains( "link" ) &&
		   	null != data[ "link" ] )
		{
			info.link = ( LinkKind )int.Parse( data[ "link" ].ToString() );
		}
		
		info.received = 0;
		if( true == data.Contains( "received" ) &&
		   	null != data[ "received" ] )
		{
			info.received = int.Parse( data[ "received" ].ToString() );
		}
		
		info.stDttm = string.Empty;
		if( null != data[ "st_dttm" ] )
		{
			info.stDttm = data[ "st_dttm" ].ToString();
		}
		
		info.edDttm = string.Empty;
		if( null != data[ "ed_dttm" ] )
		{
			info.edDttm = data[ "ed_dttm" ].ToString();
		}

		// link_param goes to exactly one of two fields. Integer text sets linkParam and leaves
		// linkParamStr empty; any other text sets linkParamStr and leaves linkParam at -1. The
		// local edDttm holds the link_param text. Examples: 12 gives linkParam 12, abc gives
		// linkParamStr abc, and a missing key leaves -1 and an empty string, since TryParse fails
		// on empty text.
		info.linkParam = -1;
		info.linkParamStr = string.Empty;
		string edDttm = string.Empty;
		int intData = 0;
		if( true == data.Contains( "link_param" ) &&
		   	null != data[ "link_param" ] )
		{
			edDttm = data[ "link_param" ].ToString();
		}
		if( true == int.TryParse( edDttm, out intData ) )
		{
			info.linkParam = intData;
		}
		else
		{
			info.linkParamStr = edDttm;
		}
	}

	/// <summary>
	/// Builds one bannerInfo per record, using the same LinkKind fallback and link_param split as
	/// setNoticeInfo. text is checked only for null.
	/// </summary>
	public void setBannerInfo( ref List<bannerInfo> bData, IList lists )
	{
		foreach( IDictionary data in lists )
		{
			bannerInfo info = new bannerInfo();

			info.id = 0;
			if( true == data.Contains( "id" ) &&
			   	null != data[ "id" ] )
			{
				info.id = int.Parse( data[ "id" ].ToString() );
			}

			info.imagePath = string.Empty;
			if( true == data.Contains( "image_path" ) &&
			   	null != data[ "image_path" ] )
			{
				info.imagePath = data[ "image_path" ].ToString();
			}

			info.link = LinkKind.None;
			if( true == data.Contains( "link" ) &&
			   	null != data[ "link" ] )
			{
				info.link = ( LinkKind )int.Parse( data[ "link" ].ToString() );
			}

			info.stDttm = string.Empty;
			if( null != data[ "st_dttm" ] )
			{
				info.stDttm = data[ "st_dttm" ].ToString();
			}
			
			info.edDttm = string.Empty;
			if( null != data[ "ed_dttm" ] )
			{
				info.edDttm = data[ "ed_dttm" ].ToString();
			}

			info.text = string.Empty;
			if( null != data[ "text" ] )
			{
				info.text = data[ "text" ].ToString();
			}
			
			// The same rule as in setNoticeInfo: only one of linkParam and linkParamStr gets the
			// link_param value.
			info.linkParam = -1;
			info.linkParamStr = string.Empty;
			string edDttm = string.Empty;
			int intData = 0;
			if( true == data.Contains( "link_param" ) &&
			   	null != data[ "link_param" ] )
			{
				edDttm = data[ "link_param" ].ToString();
			}
			if( true == int.TryParse( edDttm, out intData ) )
			{
				info.linkParam = intData;
			}
			else
			{
				info.linkParamStr = edDttm;
			}
			
			bData.Add( info );
		}
	}

	/// <summary>
	/// Appends one GachaProductInfo per record, with 0 defaults for its ids, payment type, price,
	/// limits, prize count and buyable flag, and empty start and end times.
	/// </summary>
	public void setGachaProductInfo( ref List<GachaProductInfo> bData , IList lists)
	{
		foreach( IDictionary data in lists )
		{
			GachaProductInfo info = new GachaProductInfo();

			info.id = 0;
			if( true == data.Contains( "id" ) &&
			   	null != data[ "id" ] )
			{
				info.id = int.Parse( data[ "id" ].ToString() );
			}

			info.subId = 0;
			if( true == data.Contains( "sub_id" ) &&
			   	null != data[ "sub_id" ] )
			{
				info.subId = int.Parse( data[ "sub_id" ].ToString() );
			}

			info.gachaId = 0;
			if( true == data.Contains( "gacha_id" ) &&
			   	null != data[ "gacha_id" ] )
			{
				info.gachaId = int.Parse( data[ "gacha_id" ].ToString() );
			}

			info.paymentType = 0;
			if( true == data.Contains( "payment_type" ) &&
			   	null != data[ "payment_type" ] )
			{
				info.paymentType = int.Parse( data[ "payment_type" ].ToString() );
			}

			info.price = 0;
			if( true == data.Contains( "price" ) &&
			   	null != data[ "price" ] )
			{
				info.price = int.Parse( data[ "price" ].ToString() );
			}

			info.limitType = 0;
			if( true == data.Contains( "limit_type" ) &&
			   	null != data[ "limit_type" ] )
			{
				info.limitType = int.Parse( data[ "limit_type" ].ToString() );
			}

			info.limitNum = 0;
			if( true == data.Contains( "limit_num" ) &&
			   	null != data[ "limit_num" ] )
			{
				info.limitNum = int.Parse( data[ "limit_num" ].ToString() );
			}

			info.prizeNum = 0;
			if( true == data.Contains( "prize_num" ) &&
			   	null != data[ "prize_num" ] )
			{
				info.prizeNum = int.Parse( data[ "prize_num" ].ToString() );
			}
			
			info.buyAble = 0;
			if( true == data.Contains( "buyable" ) &&
			   	null != data[ "buyable" ] )
			{
				info.buyAble = int.Parse( data[ "buyable" ].ToString() );
			}

			// name is required here: ToString is called on it with no Contains or null check,
			// unlike the other fields.
			info.name = data[ "name" ].ToString();

			info.stDttm = string.Empty;
			if( null != data[ "st_dttm" ] )
			{
				info.stDttm = data[ "st_dttm" ].ToString();
			}
			
			info.edDttm = string.Empty;
			if( null != data[ "ed_dttm" ] )
			{
				info.edDttm = data[ "ed_dttm" ].ToString();
			}

			bData.Add( info );
		}
	}

	/// <summary>
	/// Fills one GachaStepData from a single record; the parameter lists is one dictionary here.
	/// Every missing key gives 0, or an empty name.
	/// </summary>
	public void setGachaStepData( ref GachaStepData bData, IDictionary lists)
	{
		bData.gachaId = 0;
		if( true == lists.Contains( "gacha_id" ) &&
		   	null != lists[ "gacha_id" ] )
		{
			bData.gachaId = int.Parse( lists[ "gacha_id" ].ToString() );
		}

		bData.step = 0;
		if( true == lists.Contains( "step" ) &&
		   	null != lists[ "step" ] )
		{
			bData.step = int.Parse( lists[ "step" ].ToString() );
		}

		bData.paymentType = 0;
		if( true == lists.Contains( "payment_type" ) &&
		   	null != lists[ "payment_type" ] )
		{
			bData.paymentType = int.Parse( lists[ "payment_type" ].ToString() );
		}

		bData.price = 0;
		if( true == lists.Contains( "price" ) &&
		   	null != lists[ "price" ] )
		{
			bData.price = int.Parse( lists[ "price" ].ToString() );
		}

		bData.prizeNum = 0;
		if( true == lists.Contains( "prize_num" ) &&
		   	null != lists[ "prize_num" ] )
		{
			bData.prizeNum = int.Parse( lists[ "prize_num" ].ToString() );
		}

		bData.name = string.Empty;
		if( true == lists.Contains( "name" ) &&
		   	null != lists[ "name" ] )
		{
			bData.name = lists[ "name" ].ToString();
		}
	}
}

/*
 * Holds friend-related records: friend counters with couple and divorce values, a friend space
 * grade with its cap and price, and one friend's profile with proposal and topic counts. Field
 * names use snake_case, and sex is a raw int here rather than SexEnum.
 */
using UnityEngine;

public class FriendStatus
{
	public int friend_num;
	public int friend_pow;
	public int friend_cap;
	public int friend_space_grade;
	public int send_friend_request;
	public int recv_friend_request;
	public int send_proposal;
	public int recv_proposal;
	public int couple_idx;
	public int couple_love;
	public string divorce_dttm;
	public int divorce_user_id;
	public int divorce_num;
}

public class FriendSpace
{
	public int grade;
	public int cap;
	public int price;
}

public class FriendUser
{
	public int user_id;
	public string name;
	public int level;
	public int klevel;
	public int sex;
	public string last_login_dttm;
	public int couple_idx;
	public int friendship;
	public string present_dttm;
	public int proposal_cnt;
	public int send_proposal_status;
	public string send_proposal_expiry;
	public int recv_proposal_status;
	public string recv_proposal_expiry;
	public int new_topic;
	public int new_reply;
	public UserWearAvatar avatar;
}

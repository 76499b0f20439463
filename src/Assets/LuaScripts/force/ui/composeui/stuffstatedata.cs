/*
 * Per-material record of kind, id, acquisition method and ownership state, together with the
 * matched owned hero or item; StuffGetType and StuffType hold its integer codes.
 */
using UnityEngine;
//材料状态信息
public class StuffStateData {
  public    int type;
   public    int id;
   public    int gettype;
  public     int state;
  public  ItemObject equitdata;
  public  NpcObject herodata;
	public StuffStateData()
	{
		
	}
}
//获取方式
public class StuffGetType
{
	public const int Lottery =1;
	public const int Gift = 2;
	public const int Shop =3;
	public const int CarbonGift =4;
	public const int Vip =5;
}
//拥有关系
public class StuffType
{
	public const int UnGet =0;
	public const int IsGet =1;
	public const int IsFormation =3;
	public const int IsEquip =4;
}

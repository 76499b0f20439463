/// <summary>
/// Plain data holder; isFight and isDie are int flags, not bool.
/// </summary>
public class FightHeroSelect
  { 
      //英雄ID
      public int id;
      //英雄SPID
      public int heroId; 
      //上阵状态
      public int isFight;
      //是否死亡
      public int isDie;
      //头像路径
      public string icon;
  }

/*
 * Drives a boss health display made of stacked bars, each 410 units wide. CreatBossHp finds the
 * widgets under the root, loads the NPC config for the id and fills the name, icon and bar count.
 * ReSetBoss later reuses those same widgets for another boss. ChangeHp turns a new HP value into a
 * target bar count and a target width. OnUpdate, called every frame by its owner, then shrinks the
 * visible width toward that target over about one second, dropping through whole bars on the way.
 */
using UnityEngine;

    public class BossHpData
    {
        #region // 常量
        /// <summary>
        /// A partial bar's width runs from HpWithDisMin up to HpWithDisMin + 382, which is 28 + 382
        /// = 410, the same as this full width.
        /// </summary>
        private const int HpWith = 410;    // 一管血的宽度
        private const int HpWithDisMin = 28; // 最小的血条宽度
        private const float time = 1f;
        #endregion
        #region // 公有参数
        // 属性
        public int BarHpMax;    // 一管血的HP
        public int HpMax;       // BOSS的HP
        public int PreHp;       // 当前HP

        public int BarNumMax;   // BOSS血量条数条数
        public int PreBarNum;   // 预留的血量条数
        public int TarBarNum;   // 目标血量条数 //  若小于PreBarNum，循环缓动 -- 只有1条血量时不缓动
        public int TarPreHp;    // 每个血量条的血量
        public int TarHpDegree; // 预留的血量条剩余多少血

        private bool Change;    // 是否正在缓动
        private float speed;    // 血条每帧移动速度
        #endregion
        #region // UI

        private UISprite mHpBar;    // 真实血量
        GameObject mHpBarShader;    // 缓动血量
        private UISprite mBarNumLabel;  // 血量条数

        private AsynTexture mBossIcon;  // BOSS头像
        private UILabel mBossLabel; // BossName
        #endregion

        // other

        private int HeroId;
        private NpcData npcdata;

        private GameObject root;    //  BOSS所有UI

        /// <summary>
        /// Seconds left in the current tween. ChangeHp resets it to time, and CheckSpeed counts it
        /// down each frame.
        /// </summary>
        private float passtime = time;

        /// <summary>
        /// Init reads children of root and ends by calling SetData, which needs HeroId. So root,
        /// HeroId and HpMax must all be set before Init runs.
        /// </summary>
        public static BossHpData CreatBossHp(GameObject _root, int _id,int _maxHp)
        {
            BossHpData hpData = new BossHpData();
            hpData.root = _root;
            hpData.HeroId = _id;
            hpData.HpMax = _maxHp;
            hpData.Init();
            return hpData;
        }
        /// <summary>
        /// Skips Init and reuses the widgets found for the first boss. SetData resets the width to
        /// a full bar, stops any running tween and recomputes the bar counts.
        /// </summary>
        public void ReSetBoss(int _id,int _maxHp)
        {
            this.HeroId = _id;
            this.HpMax = _maxHp;
            SetData();
        }
        #region // 设置初始数据
        private void SetData()
        {
            npcdata = ConfigManager.Instance.NpcConfigClass.GetNpcData(HeroId);     //  更改NpcId
            // The bar starts every boss at full width.
            mHpBar.width = HpWith;
            mBossLabel.text = npcdata.name;
            mBossIcon.ClearData();
            mBossIcon.SetData(npcdata.icon, Vector3.one);
            // Clearing Change stops any tween left over from the previous boss.
            Change = false;
            SetHpData();
            root.SetActive(true);
        }
        #endregion
        #region // Init
        private void Init()
        {
            mHpBar = root.transform.FindChild("power/hp/power").GetComponent<UISprite>();
            mHpBarShader = root.transform.FindChild("power/hp/power2").gameObject;
            mBarNumLabel = root.transform.FindChild("power/hp/barnum/num").GetComponent<UISprite>();
            mBossLabel = root.transform.FindChild("name").GetComponent<UILabel>();
            mBossIcon = root.transform.FindChild("hero/rolepic").GetComponent<AsynTexture>();
            SetData();
        }
        #endregion
        #region // UPDATE

        /// <summary>
        /// Each frame subtracts speed from the current width. While whole bars remain to pass, a
        /// width at or below 28 counts as one bar used up: the count drops and the width refills to
        /// 410. Once the counts match, the width is clamped at TarHpDegree and the tween ends.
        /// </summary>
        public void OnUpdate()
        {
            if (Change)
            {
                CheckSpeed();   // 每次变化剩余passtime
                int divideTime = mHpBar.width;
                divideTime -= (int)speed;
                if (PreBarNum > TarBarNum)  // 还要过渡几条血
                {
                        
                    if (divideTime <= HpWithDisMin)   // 减到最低级了
                    {
                        PreBarNum--;
                        divideTime = HpWith;
                        // The bar-count image is chosen by name, "h" followed by the remaining
                        // count, for example "h3".
                        mBarNumLabel.spriteName = "h" + PreBarNum;
                        if (PreBarNum==0)
                        {
                            // With no bars left below the current one, the second bar object
                            // behind it is hidden.
                            mHpBarShader.SetActive(false);
                        }
                    }
                }
                else if (PreBarNum == TarBarNum)
                {
                    if (divideTime <= TarHpDegree)
                    {
                        divideTime = TarHpDegree;
                        Change = false;
                    }
                }
                mHpBar.width = divideTime;
                
            }
        }
        #endregion
        #region // 设置初始状态---血量  条数
        // 一管血的多少
        // BOSS条数
        public void SetHpData()
        {
            PreHp = HpMax;
            // The HP is split into hpbarnum + 1 bars using integer division. Example: HpMax 1000
            // and hpbarnum 4 gives BarHpMax 200 and PreBarNum 4.
            BarHpMax = HpMax / (npcdata.hpbarnum + 1);
            BarNumMax = npcdata.hpbarnum;
            TarPreHp = BarHpMax;
            PreBarNum = npcdata.hpbarnum;
            TarBarNum = npcdata.hpbarnum;
            Debug.Log("set hp data : HpMax " + HpMax + " BarHpMax " + BarHpMax + " TarPreHp " + TarPreHp + " PreBarNum" + PreBarNum);
            mBarNumLabel.spriteName = "h" + BarNumMax;
        }
        #endregion
        #region // 改变血量
        public void ChangeHp(int currentHp)  // 当前用来显示血量所使用的那条控件
        {
            // A negative HP is treated as 0. That gives TarBarNum 0 and a target width of 28.
            if (currentHp <= 0)
            {
                currentHp = 0;
            }
            // 本次扣掉血量
            PreHp = currentHp;
            // Example with BarHpMax 200 and currentHp 450: TarBarNum = 2 and TarPreHp = 50.
            // TarHpDegree = 28 + (int)(0.25 * 382) = 28 + 95 = 123.
            TarBarNum = (currentHp) / (BarHpMax);          // 目标血量条数
            TarPreHp = (currentHp) % (BarHpMax);          // 最后一条血还剩多少
            TarHpDegree = HpWithDisMin + (int)(((float)TarPreHp / (float)BarHpMax) * 382);
            // Each change restarts a one-second tween from the current width, so hits that arrive
            // quickly re-aim the running tween instead of queueing behind it.
            passtime = time;
            Change = true;
        }

        /// <summary>
        /// Sets a per-frame speed so the remaining distance is covered in about the remaining
        /// passtime. The distance is the current width minus the target width, plus 410 for each
        /// bar still to pass. Example: width 410, 4 bars going to 2, target 123 gives 410 - 123 +
        /// 2*410 = 1107. With passtime 1 and deltaTime 0.02 that is 50 frames, so speed is 22.14.
        /// frameTime is read before passtime is reduced. Once passtime reaches 0, frameTime is 0
        /// and a fixed 6.8 per frame is used.
        /// </summary>
        private void CheckSpeed()
        {
            // 整个跨域的距离
            int divideTime = mHpBar.width - TarHpDegree + (PreBarNum - TarBarNum) * HpWith;
            float frameTime = passtime / Time.deltaTime;   //  剩余passtime 换算成帧数
            passtime -= Time.deltaTime;
            if (passtime <= 0)
            {
                passtime = 0;
            }
            if (frameTime == 0)
            {
                speed = 6.8f;
            }
            else
            {
                speed = divideTime / frameTime;
            }
        }
        #endregion
    

        /// <summary>
        /// Only drops the references held here; the UI objects themselves are left in place.
        /// </summary>
        public void OnDestroy()
        {
            mHpBar = null;
            mHpBarShader = null;
            mBarNumLabel = null;
            mBossLabel = null;
            mBossIcon = null;
            npcdata = null;
        }
    }

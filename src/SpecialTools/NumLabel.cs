/*
 * Animates one pooled damage, heal, crit or SP number made of seven digit sprites and one sign
 * sprite. SetState picks a sprite prefix by type, lays out the digits and places the label.
 * OnUpdate then runs that type's two-stage animation each frame. Once the first digit has faded,
 * Recycle undoes the layout and returns the label to BattleLabelManager. The pos field links
 * SetText and Recycle, so each SetState must be followed by one Recycle before the label is set
 * again.
 */
using UnityEngine;
/*
 *  伤害数字的控制 :可以显示自己施加的伤害也可以是自己受到的伤害
 */
public class NumLabel : EffectLabel
{
    /// <summary>
    /// Fixes baseType to RoleDamge for every instance, which routes it back to the number pool on
    /// recycle. Init's child lookups need the prefab's Nums children to exist.
    /// </summary>
    public NumLabel(GameObject _labelModel)
    {
        base.InitType(LabelType.RoleDamge);
        LabelModel = _labelModel;
        nums = new UISprite[8];
        Init();
    }

    public void SetState(int type, int num,Vector3 position)
    {
        // Types other than these five get no text here and have no animation branch in OnUpdate.
        mType = type;
        if (mType == LabelType.RoleDamge)
        {
            SetText("ggj", LabelHelp.ParseNum(num));
        }
        else if (mType == LabelType.EnemyDamge)
        {
            SetText("gj", LabelHelp.ParseNum(num));
        }
        else if (mType == LabelType.Heal)
        {
            SetText("h", LabelHelp.ParseNum(num));
        }
        else if (mType == LabelType.Crit)
        {
            SetText("bj", LabelHelp.ParseNum(num));
        }
        else if (mType == LabelType.Sp)
        {
            SetText("l", LabelHelp.ParseNum(num));
        }
        LabelModel.transform.position = GetPosition(position);
    }
    UISprite[] nums;
    public void Init()
    {
        // Array order runs opposite to the child names: nums[0] is Nums/8, and nums[7] (Nums/1) is
        // the sign sprite. nums[0..6] hold the digits.
        nums[0] = LabelModel.transform.FindChild("Nums/8").GetComponent<UISprite>();
        nums[1] = LabelModel.transform.FindChild("Nums/7").GetComponent<UISprite>();
        nums[2] = LabelModel.transform.FindChild("Nums/6").GetComponent<UISprite>();
        nums[3] = LabelModel.transform.FindChild("Nums/5").GetComponent<UISprite>();
        nums[4] = LabelModel.transform.FindChild("Nums/4").GetComponent<UISprite>();
        nums[5] = LabelModel.transform.FindChild("Nums/3").GetComponent<UISprite>();
        nums[6] = LabelModel.transform.FindChild("Nums/2").GetComponent<UISprite>();
        nums[7] = LabelModel.transform.FindChild("Nums/1").GetComponent<UISprite>();
    }
    /// <summary>
    /// Number of digit sprites SetText hid; Recycle uses it to shift the rest back.
    /// </summary>
    int pos;
    /// <summary>
    /// Seconds since the current stage began; OnUpdate adds deltaTime after each effect call.
    /// </summary>
    float time;
    /// <summary>
    /// Animation stage: 0 shows and holds the number, 1 rises, shrinks and fades.
    /// </summary>
    int state;
    void RoleDamageEffect()
    {

        // The first frame shows the label and scales it in from a random 1.3 to 1.7 over 0.1 to
        // 0.25 s. Later frames drift it up once time passes 0.45 s and switch to stage 1 after 0.6
        // s.
        if (state == 0)
        {
            //伤害数字稍微变大
            if (!mShow)
            {
                LabelModel.gameObject.SetActive(true);
                mShow = true;
                float size1 = UnityEngine.Random.Range(1.3f, 1.7f);
                float time = UnityEngine.Random.Range(0.1f, 0.25f);
                iTween.ScaleFrom(LabelModel, iTween.Hash("x", size1, "y", size1, "time", time));
            }
            else
            {
                if (time > 0.45f)
                {
                    float movespeed = UnityEngine.Random.Range(0.36f, 0.43f);
                    LabelModel.transform.Translate(Vector3.up * Time.deltaTime * movespeed);

                }
                if (time > 0.6f)
                {
                    state = 1;
                    time = 0;
                }
            }
        }
        else if (state == 1)
        {
            //数字逐渐变小 有逐渐消失
            float movespeed = UnityEngine.Random.Range(0.2f, 0.35f);
            LabelModel.transform.Translate(new Vector3(0,1,0) * Time.deltaTime * movespeed);
            // Scale drops by 0.4 per second and alpha by 2.5 per second. From full alpha the 0.1
            // threshold is reached after 0.36 s, by which point the scale has fallen from 1 to
            // about 0.86.
            size -= Time.deltaTime * 0.4f;
            LabelModel.transform.localScale = new Vector3(size, size, 1);
            foreach (UISprite temp in nums)
            {
                if(temp.gameObject.activeSelf)
                {
                    temp.alpha -= Time.deltaTime * 2.5f;
                }
            }
            // nums[0] is the last digit SetText would hide, so it is shown whenever any digit is.
            if(nums[0].alpha <= 0.1f)
            {
                state = -1;
                Recycle();
            }
        }
    }
    void EnemyDamageEffect()
    {
        // Same timing as the role-damage path, except the scale-in always lasts 0.2 s and the
        // stage-1 rise speed is 0.25 to 0.35.
        if (state == 0)
        {
            //伤害数字稍微变大
            if (!mShow)
            {
                LabelModel.gameObject.SetActive(true);
                mShow = true;
                float size1 = UnityEngine.Random.Range(1.3f, 1.7f);
                iTween.ScaleFrom(LabelModel, iTween.Hash("x", size1, "y", size1, "time", 0.2f));
            }
            else
            {
                if (time > 0.45f)
                {
                    float movespeed = UnityEngine.Random.Range(0.36f, 0.43f);
                    LabelModel.transform.Translate(Vector3.up * Time.deltaTime * movespeed);

                }
                if (time > 0.6f)
                {
                    state = 1;
                    time = 0;
                }
            }
        }
        else if (state == 1)
        {
            //数字逐渐变小 有逐渐消失
            float movespeed = UnityEngine.Random.Range(0.25f, 0.35f);
            LabelModel.transform.Translate(new Vector3(0, 1, 0) * Time.deltaTime * movespeed);
            size -= Time.deltaTime * 0.4f;
            LabelModel.transform.localScale = new Vector3(size, size, 1);
            foreach (UISprite temp in nums)
            {
                if (temp.gameObject.activeSelf)
                {
                    temp.alpha -= Time.deltaTime * 2.5f;
                }
            }
            if (nums[0].alpha <= 0.1f)
            {
                state = -1;
                Recycle();
            }
        }
    }
    void HealEffect()
    {
        // Scales in from a larger random 1.5 to 2.5 over 0.4 s and holds without drifting,
        // switching to stage 1 after 0.5 s.
        if (state == 0)
        {            
			//伤害数字稍微变大
			if(!mShow)
			{
                mShow = true;
				LabelModel.gameObject.SetActive(true);
				
                float delay2 = UnityEngine.Random.Range(1.5f, 2.5f);
				iTween.ScaleFrom(LabelModel, iTween.Hash("x",delay2,"y", delay2, "time", 0.4f));
			}
			else
			{
                if (time > 0.5f)
                {
                    state = 1;
                    time = 0;
                }
			}
        }
        else if (state == 1)
        {
            //数字逐渐变小 有逐渐消失
            float movespeed = UnityEngine.Random.Range(0.25f, 0.35f);
            LabelModel.transform.Translate(new Vector3(0, 1, 0) * Time.deltaTime * movespeed);
            size -= Time.deltaTime * 0.4f;
            LabelModel.transform.localScale = new Vector3(size, size, 1);
            foreach (UISprite temp in nums)
            {
                if (temp.gameObject.activeSelf)
                {
                    temp.alpha -= Time.deltaTime * 2.5f;
                }
            }
            if (nums[0].alpha <= 0.1f)
            {
                state = -1;
                Recycle();
            }
        }
    }

    void SpEffect()
    {
        // Instead of scaling in, shown digits start at alpha 0.1 and gain 6 per second. They reach
        // 1 after 0.15 s and are clamped there; stage 1 follows at 0.6 s.
        if (state == 0)
        {
            //sp数字以逐渐显现的方式显示
            if (!mShow)
            {
                mShow = true;
                LabelModel.gameObject.SetActive(true);
                foreach (UISprite temp in nums)
                {
                    if(temp.gameObject.activeSelf)
                    {
                        temp.alpha = 0.1f;
                    }
                }
                LabelModel.transform.localScale = Vector3.one;
            }
            else
            {
                foreach (UISprite temp in nums)
                {
                    if (temp.gameObject.activeSelf)
                    {
                        temp.alpha += Time.deltaTime * 6;//不透明度逐渐增加
                        if (temp.alpha > 1)
                        {
                            temp.alpha = 1;
                        }
                    }
                }
                if (time > 0.6f)
                {
                    state = 1;
                    time = 0;
                }
            }
        }
        else if (state == 1)
        {
            LabelModel.transform.Translate(new Vector3(0, 1, 0) * Time.deltaTime * 0.3f);
            size -= Time.deltaTime * 0.4f;
            LabelModel.transform.localScale = new Vector3(size, size, 1);
            foreach (UISprite temp in nums)
            {
                if (temp.gameObject.activeSelf)
                {
                    temp.alpha -= Time.deltaTime * 2.5f;
                }
            }
            if (nums[0].alpha <= 0.1f)
            {
                state = -1;
                Recycle();
            }
        }
    }

    void CritEffect()
    {
        // Starts at scale 1.5 and sets size to match, so the stage-1 shrink continues from 1.5
        // rather than 1. The scale-in comes from a random 2.8 to 3.6.
        if (state == 0)
        {
            if (!mShow)
            {
                float size1 = UnityEngine.Random.Range(2.8f, 3.6f);
                LabelModel.gameObject.SetActive(true);
                LabelModel.transform.localScale = new Vector3(1.5f,1.5f,1);
                mShow = true;
                size = 1.5f;
                iTween.ScaleFrom(LabelModel, iTween.Hash("x", size1, "y", size1, "time", 0.2f));
            }
            else
            {
                if (time > 0.45f)
                {
                    float movespeed = UnityEngine.Random.Range(0.4f, 0.6f);
                    // Rises at a fixed 0.5 units per second once time passes 0.45 s.
                    LabelModel.transform.Translate(Vector3.up * Time.deltaTime * 0.5f);

                }
                if (time > 0.6f)
                {
                    state = 1;
                    time = 0;
                }
            }
        }
        else if (state == 1)
        {
            //数字逐渐变小 有逐渐消失
            LabelModel.transform.Translate(new Vector3(0, 1, 0) * Time.deltaTime * 0.3f);
            size -= Time.deltaTime * 0.4f;
            LabelModel.transform.localScale = new Vector3(size, size, 1);
            foreach (UISprite temp in nums)
            {
                if (temp.gameObject.activeSelf)
                {
                    temp.alpha -= Time.deltaTime * 2.5f;
                }
            }
            if (nums[0].alpha <= 0.1f)
            {
                state = -1;
                Recycle();
            }
        }
    }
    /// <summary>
    /// Uniform scale used during stage 1; Recycle resets it to 1.
    /// </summary>
    float size = 1;
    /// <summary>
    /// Set on the first animated frame, so the show-and-scale-in step runs once per use.
    /// </summary>
    bool mShow;
    public override void OnUpdate()
    {
        if (!Alive)
        {
            return;
        }
        if (mType == LabelType.EnemyDamge)
        {
            EnemyDamageEffect();
        }
        else if (mType == LabelType.RoleDamge)
        {
            RoleDamageEffect();
        }
        else if (mType == LabelType.Heal)
        {
            HealEffect();
        }
        else if (mType == LabelType.Crit)
        {
            CritEffect();
        }
        else if (mType == LabelType.Sp)
        {
            SpEffect();
        }
        // Added after the effect runs, so a stage that has just reset time to 0 starts the next
        // frame at one deltaTime.
        time += Time.deltaTime;
        base.OnUpdate();
    }
    public void Recycle()
    {
        // Restores full alpha on shown digits and reactivates the hidden ones, so the next SetText
        // starts from a full set.
        foreach (UISprite temp in nums)
        {
            if(temp.gameObject.activeSelf)
            {
                temp.alpha = 1;
            }
            else
            {
                temp.gameObject.SetActive(true);
            }
        }
        // Undoes SetText's left shift by moving the same 7 - pos digits right by 25 * pos. For
        // example, pos 4 moves nums[0..2] back by 100.
        for (int j = 0; j < (7 - pos) ; j++)
        {
            Vector3 pp = nums[j].gameObject.transform.localPosition;
            pp.x += 25 * pos ;
            nums[j].gameObject.transform.localPosition = pp;
        }
        // The sign sprite goes back to a fixed start spot rather than being shifted back.
        nums[7].gameObject.transform.localPosition = new Vector3(-185, -3, 0);
        pos = 0;
        Alive = false;
        mShow = false;
        time = 0;
        size = 1;
        state = 0;
        LabelModel.transform.localScale = Vector3.one;
        LabelModel.SetActive(false);
       
        // Hands the label back last, after its state is reset; the manager removes it from the
        // show list and pools or destroys it.
        BattleLabelManager.Instance.RecycleLabel(this);
    }
    /// <summary>
    /// Only hides zero digits from the top index down and counts them into pos; it sets no sprite
    /// names or positions.
    /// </summary>
    private void SetText(string head,NumHelp num,float distance)
    {
        for (int i = 6; i >= 0; i--)
        {
            if (int.Parse(num.nums[i]) == 0)
            {
                Debug.Log(" count:" + i);
                nums[i].gameObject.SetActive(false);
                pos ++;
            }
            else
            {
                break;
            }
        }
    }
    public void SetText(string head, NumHelp num)
    {
        //统计0的个数
        for (int i = 6; i >= 0; i--)
        {
            if (int.Parse(num.nums[i]) == 0)
            {
                nums[i].gameObject.SetActive(false);
                pos ++;
            }
            else
            {
                break;
            }
        }
         
        // The sign sprite name is the prefix plus jia for zero or more, and jian for less than
        // zero.
        if (num.num >= 0)
        {
            nums[7].spriteName = head + "jia";
        }
        else
        {
            nums[7].spriteName = head + "jian";
        }
        
        // Reactivates the remaining 7 - pos digits and slides each one left by 25 per hidden digit
        // to close the gap; with pos 4, nums[0..2] each move 100 left.
        for (int i = 0; i < (7 - pos); i++)
        {
            nums[i].gameObject.SetActive(true);
            Vector3 pp = nums[i].gameObject.transform.localPosition;
            pp.x -= 25 * pos ;
            nums[i].gameObject.transform.localPosition = pp;
        }
        // Places the sign 45 units left of the highest digit still shown, nums[6 - pos].
        Vector3 hh = nums[6 - pos].gameObject.transform.localPosition;
        hh.x -= 45;
        nums[7].gameObject.transform.localPosition = hh; 

         
        // Each sprite name is the type prefix plus the digit string, so the atlas needs one sprite
        // for each prefix and digit pair.
        for (int i = 6; i >= 0; i--)
        {
            if (nums[i].gameObject.activeSelf)
            {
                nums[i].spriteName = head + num.nums[i];
            }
        }
    }
}

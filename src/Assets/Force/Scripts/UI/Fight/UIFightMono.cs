/// <summary>
/// Per-frame host for the fight: Start sets Started, and each Update runs the base update and then
/// FightHeroController.getInstance().OnUpdate().
/// </summary>
public class UIFightMono : IMonoBase {
    public void Init()
    {
        
    }
    public override void Awake()
    {

    }
    public override void Start()
    {
        Started = true;
    }
    public override void Update()
    {
        base.Update();
        FightHeroController.getInstance().OnUpdate();

    }
    public override void OnDestroy()
    {

    }
}

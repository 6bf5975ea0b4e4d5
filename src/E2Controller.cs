/// <summary>
/// Adds nothing of its own; all of its behaviour comes from EnemyBasic.
/// </summary>
public class E2Controller : EnemyBasic
{
    
}

/// <summary>
/// Move speeds of a role: above m_IdleSpeed an actor runs, above m_SprintSpeed it sprints.
/// </summary>
public class RoleAttri
{
    public float m_IdleSpeed = 1;
    public float m_SprintSpeed = 25;
}

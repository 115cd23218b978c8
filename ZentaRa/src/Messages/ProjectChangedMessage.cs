/*
 * Message that carries a new Project, set once in its constructor.
 */
using ZentaRa.Model;


namespace ZentaRa.Messages
{
  public class ProjectChangedMessage
  {
    public readonly Project NewProject;

    public ProjectChangedMessage(Project newProject)
    {
      NewProject = newProject;
    }
  }
}

/*
 * Lists when a parameter notification is sent: always, never or only if changed.
 */
namespace IxnoRel.Settings.Group
{
  public enum ParameterNotifyType
  {
    Always = 0,
    Never = 1,
    IfChanged = 2,
  }
}

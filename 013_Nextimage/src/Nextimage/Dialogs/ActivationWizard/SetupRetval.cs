/*
 * Return codes of ManagedSetup; InvokeWizard continues only on OK.
 */
namespace Nextimage.Dialogs.ActivationWizard
{
  enum SetupRetval
  {
    OK = 0,
    ERROR_NEW_WIZARDVERSION = 1,
    ERROR_OLD_ASW_INTERFACE = 2
  }
}

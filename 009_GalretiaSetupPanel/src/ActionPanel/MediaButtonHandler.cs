/*
 * Moves a scanner's paper feed forward or backward while an on-screen button or the F9/F10 key is
 * held, and stops it on release. The two buttons are given at construction, but Initialize must
 * run before any event or key call, since it stores the scanner interface every move uses and
 * wires the handlers. Mouse down starts a move, while mouse up, click or losing focus each send a
 * stop. Each command blocks the caller until the scanner's task completes.
 */
using System;
using System.Windows.Forms;
using IxroRo;
using IxnoRel.StateMachine;
using IxnoRel.TaskEngine.Interfaces;

namespace Galretia.SetupPanel.ActionPanel
{
  public class MediaButtonHandler
  {
    private readonly ButtonSimple mediaForwardButton;
    private readonly ButtonSimple mediaBackButton;

    /// <summary>
    /// Null until Initialize runs, so any move or stop before then would dereference null.
    /// </summary>
    private IScannerPropertyInterface scannerProperty;

    public MediaButtonHandler(ButtonSimple forward, ButtonSimple back)
    {
      mediaForwardButton = forward;
      mediaBackButton = back;
    }

    /// <summary>
    /// Call once per handler: a second call subscribes every handler again, so one press would send
    /// each command twice.
    /// </summary>
    public void Initialize(IScannerPropertyInterface scannerPropertyInterface)
    {
      scannerProperty = scannerPropertyInterface;

      mediaForwardButton.MouseDown += MediaForwardButtonOnMouseDown;
      mediaForwardButton.MouseUp += MediaForwardButtonOnMouseUp;
      mediaForwardButton.Leave += MediaForwardButtonOnLeave;
      mediaForwardButton.Click += MediaForwardButtonOnClick;

      mediaBackButton.MouseDown += MediaBackButtonOnMouseDown;
      mediaBackButton.MouseUp += MediaBackButtonOnMouseUp;
      mediaBackButton.Leave += MediaBackButtonOnLeave;
      mediaBackButton.Click += MediaBackButtonOnClick;
    }

    /// <summary>
    /// In WinForms, Click follows MouseUp, so a normal press sends two stops; Leave stops the feed
    /// if focus moves away while the button is held.
    /// </summary>
    private void MediaBackButtonOnClick(object sender, EventArgs e)
    {
      StopMediaMoving();
    }

    private void MediaBackButtonOnLeave(object sender, EventArgs e)
    {
      StopMediaMoving();
    }

    private void MediaBackButtonOnMouseUp(object sender, MouseEventArgs e)
    {
      StopMediaMoving();
    }

    private void MediaBackButtonOnMouseDown(object sender, MouseEventArgs e)
    {
      MoveMediaBack();
    }

    private void MediaForwardButtonOnClick(object sender, EventArgs eventArgs)
    {
      StopMediaMoving();
    }

    private void MediaForwardButtonOnLeave(object sender, EventArgs eventArgs)
    {
      StopMediaMoving();
    }

    private void MediaForwardButtonOnMouseUp(object sender, MouseEventArgs mouseEventArgs)
    {
      StopMediaMoving();
    }

    private void MediaForwardButtonOnMouseDown(object sender, MouseEventArgs mouseEventArgs)
    {
      MoveMediaForward();
    }

    /// <summary>
    /// F9 moves back and F10 forward; any other key is ignored.
    /// </summary>
    public void OnKeyDown(Keys keys)
    {
      switch (keys)
      {
        case Keys.F9:
          MoveMediaBack();
          break;

        case Keys.F10:
          MoveMediaForward();
          break;
      }
    }

    /// <summary>
    /// Releasing either key stops the feed, whatever direction is running.
    /// </summary>
    public void OnKeyUp(Keys keyCode)
    {
      switch (keyCode)
      {
        case Keys.F9:
        case Keys.F10:
          StopMediaMoving();
          break;
      }
    }

    private void MoveMediaBack()
    {
      // Wait blocks the calling thread, here the UI event handler, until the move command's task
      // finishes.
      scannerProperty.MoveOriginal(IxnoRel.TaskEngine.PaperMoveType.Backward).Wait();
    }

    private void MoveMediaForward()
    {
      scannerProperty.MoveOriginal(IxnoRel.TaskEngine.PaperMoveType.Forward).Wait();
    }

    private void StopMediaMoving()
    {
      scannerProperty.MoveOriginal(IxnoRel.TaskEngine.PaperMoveType.Stop).Wait();
    }

    /// <summary>
    /// The &amp;&amp; short-circuits, so Instance is read only once IsInstanceReady is true;
    /// otherwise the result is false.
    /// </summary>
    public static bool IsSoftwareMediaButtonAvailable
    {
      get
      {
        return (BusinessEngine.IsInstanceReady && BusinessEngine.Instance.ScanOperations.ScannerPropertyInterface.ShowMoveButtons);
      }
    }
  }
}

using System.Windows.Navigation;

namespace Net.DalbeTor.SOLLETIX.Datapage.HelperLib
{
    /// <summary>
    /// Goes between a host page and a modal child page: on first navigation it opens the child,
    /// and when the child returns it returns the child's result to the host through ReturnEvent.
    /// </summary>
    public class IntermediatePage : PageFunction<DialogData>
    {
        public PageFunction<DialogData> ChildPage { get; set; }

        public ReturnEventHandler<DialogData> ReturnEvent { get; set; }

        protected override void Start()
        {
            base.Start();
            // Kept alive so the handlers hooked here are still there when the child returns.
            KeepAlive = true;
            Return += ReturnEvent;
            ChildPage.RemoveFromJournal = true;
            ChildPage.Return += ChildPage_Return;
            NavigationService.Navigate(ChildPage);
        }

        private void ChildPage_Return(object sender, ReturnEventArgs<DialogData> e)
        {
            OnReturn(e);
        }
    }
}

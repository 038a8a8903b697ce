/*
 * Error page model, where ShowRequestId is false when RequestId is null or empty.
 */
namespace NorroRix.Models
{
    public class ErrorViewModel
    {
        public string RequestId { get; set; }

        public bool ShowRequestId => !string.IsNullOrEmpty(RequestId);
    }
}

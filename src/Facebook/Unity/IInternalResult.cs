/*
 * Internal result that also carries the callback ID string it answers.
 */
namespace Facebook.Unity
{
  internal interface IInternalResult : IResult
  {
    string CallbackId { get; }
  }
}

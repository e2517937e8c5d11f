/*
 * Result of a group creation, exposing the new group's ID string.
 */
namespace Facebook.Unity
{
  public interface IGroupCreateResult : IResult
  {
    string GroupId { get; }
  }
}

/*
 * The account that the host program hands to a plug-in.
 */
namespace Obsalin
{
    public class Account
    {
        public string Code { get; set; }
        public string Id { get; set; }
    }
}

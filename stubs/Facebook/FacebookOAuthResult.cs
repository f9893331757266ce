// Stand-in for the Facebook C# SDK: the sign-in result read from the callback address.
namespace Facebook
{
    public class FacebookOAuthResult
    {
        public string AccessToken { get; set; }

        public bool IsSuccess { get; set; }

        public string ErrorDescription { get; set; }
    }
}

/*
 * Declares a generic callback that receives one response of any type.
 */
namespace 语音合成助手.Api
{
    public interface ICallback
    {
        void OnResponse<T>(T response);
    }
}

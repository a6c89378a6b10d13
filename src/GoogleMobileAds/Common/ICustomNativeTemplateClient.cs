/*
 * Contract for reading a custom native template ad: assets are looked up by name as text or image
 * bytes, and clicks and impressions are reported back.
 */
using System.Collections.Generic;

namespace GoogleMobileAds.Common
{
    // Represents a custom native template ad client.
    public interface ICustomNativeTemplateClient
    {
        string GetTemplateId();     //提供模板ID

        byte[] GetImageByteArray(string key);      //通过键值获取图片比特流阵列

        List<string> GetAvailableAssetNames();     //获取可用的元素名称

        string GetText(string key);     //获得文本 通过键值

        void PerformClick(string assetName);     //模拟点击 通过元素名字

        void RecordImpression();     //记录展示
    }
}

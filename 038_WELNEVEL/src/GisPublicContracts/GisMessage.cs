using System;
using System.Collections.Generic;

namespace GisPublicContracts
{
    /// <summary>
    /// Pipe命名管道通讯格式
    /// </summary>
    [Serializable]
    public class GisMessage
    {
        /// <summary>
        /// 调用的方法名字
        /// </summary>
        public string MethodName { get; set; }
        /// <summary>
        /// 调用这个方法的参数列表
        /// </summary>
        public List<string> ParamList { get; set; }
    }

}

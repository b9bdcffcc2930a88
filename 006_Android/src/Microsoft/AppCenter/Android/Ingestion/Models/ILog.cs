/*
 * Binds the Java interface com.microsoft.appcenter.ingestion.models.Log, which extends Model and
 * so also carries its JSON Read and Write. Each property pairs a Java getter with a setter where
 * one exists. The Register attribute on each accessor gives the Java name, the JNI signature and
 * the handler on ILogInvoker that Java calls reach. For example, ()Ljava/util/UUID; for getSid
 * means no arguments and a UUID result, and (Ljava/util/UUID;)V for setSid means one UUID in and
 * void out. Values cross as Java objects, so a UUID stays a Java.Util.UUID and a time stays a
 * Java.Util.Date rather than becoming a Guid or a DateTime.
 */
using System;
using Android.Runtime;

namespace Microsoft.AppCenter.Android.Ingestion.Models {

	// Metadata.xml XPath interface reference: path="/api/package[@name='com.microsoft.appcenter.ingestion.models']/interface[@name='Log']"
	[Register ("com/microsoft/appcenter/ingestion/models/Log", "", "Microsoft.AppCenter.Android.Ingestion.Models.ILogInvoker")]
	public partial interface ILog : global::Microsoft.AppCenter.Android.Ingestion.Models.IModel {
		/// <summary>
		/// The only property not declared nullable. Both its getter and its setter use the Device
		/// peer type, which extends WrapperSdk.
		/// </summary>
		global::Microsoft.AppCenter.Android.Ingestion.Models.Device Device {
			// Metadata.xml XPath method reference: path="/api/package[@name='com.microsoft.appcenter.ingestion.models']/interface[@name='Log']/method[@name='getDevice']"
			[Register ("getDevice", "()Lcom/microsoft/appcenter/ingestion/models/Device;", "GetGetDeviceHandler:Microsoft.AppCenter.Android.Ingestion.Models.ILogInvoker, 006_Android")] get;
			// Metadata.xml XPath method reference: path="/api/package[@name='com.microsoft.appcenter.ingestion.models']/interface[@name='Log']/method[@name='setDevice']"
			[Register ("setDevice", "(Lcom/microsoft/appcenter/ingestion/models/Device;)V", "GetSetDevice_Lcom_microsoft_appcenter_ingestion_models_Device_Handler:Microsoft.AppCenter.Android.Ingestion.Models.ILogInvoker, 006_Android")] set;
		}

		/// <summary>
		/// Declared nullable for both getting and setting, since the Java side returns and takes a
		/// plain java.lang.String.
		/// </summary>
		string? DistributionGroupId {
			// Metadata.xml XPath method reference: path="/api/package[@name='com.microsoft.appcenter.ingestion.models']/interface[@name='Log']/method[@name='getDistributionGroupId']"
			[Register ("getDistributionGroupId", "()Ljava/lang/String;", "GetGetDistributionGroupIdHandler:Microsoft.AppCenter.Android.Ingestion.Models.ILogInvoker, 006_Android")] get;
			// Metadata.xml XPath method reference: path="/api/package[@name='com.microsoft.appcenter.ingestion.models']/interface[@name='Log']/method[@name='setDistributionGroupId']"
			[Register ("setDistributionGroupId", "(Ljava/lang/String;)V", "GetSetDistributionGroupId_Ljava_lang_String_Handler:Microsoft.AppCenter.Android.Ingestion.Models.ILogInvoker, 006_Android")] set;
		}

		/// <summary>
		/// The session id is a Java.Util.UUID, not a System.Guid, so callers convert it themselves.
		/// It is declared nullable.
		/// </summary>
		global::Java.Util.UUID? Sid {
			// Metadata.xml XPath method reference: path="/api/package[@name='com.microsoft.appcenter.ingestion.models']/interface[@name='Log']/method[@name='getSid']"
			[Register ("getSid", "()Ljava/util/UUID;", "GetGetSidHandler:Microsoft.AppCenter.Android.Ingestion.Models.ILogInvoker, 006_Android")] get;
			// Metadata.xml XPath method reference: path="/api/package[@name='com.microsoft.appcenter.ingestion.models']/interface[@name='Log']/method[@name='setSid']"
			[Register ("setSid", "(Ljava/util/UUID;)V", "GetSetSid_Ljava_util_UUID_Handler:Microsoft.AppCenter.Android.Ingestion.Models.ILogInvoker, 006_Android")] set;
		}

		/// <summary>
		/// Typed only as java.lang.Object: the interface puts no constraint on what is stored, and
		/// callers must cast what they read back.
		/// </summary>
		global::Java.Lang.Object? Tag {
			// Metadata.xml XPath method reference: path="/api/package[@name='com.microsoft.appcenter.ingestion.models']/interface[@name='Log']/method[@name='getTag']"
			[Register ("getTag", "()Ljava/lang/Object;", "GetGetTagHandler:Microsoft.AppCenter.Android.Ingestion.Models.ILogInvoker, 006_Android")] get;
			// Metadata.xml XPath method reference: path="/api/package[@name='com.microsoft.appcenter.ingestion.models']/interface[@name='Log']/method[@name='setTag']"
			[Register ("setTag", "(Ljava/lang/Object;)V", "GetSetTag_Ljava_lang_Object_Handler:Microsoft.AppCenter.Android.Ingestion.Models.ILogInvoker, 006_Android")] set;
		}

		/// <summary>
		/// A java.util.Date as declared by getTimestamp and setTimestamp; it may be null.
		/// </summary>
		global::Java.Util.Date? Timestamp {
			// Metadata.xml XPath method reference: path="/api/package[@name='com.microsoft.appcenter.ingestion.models']/interface[@name='Log']/method[@name='getTimestamp']"
			[Register ("getTimestamp", "()Ljava/util/Date;", "GetGetTimestampHandler:Microsoft.AppCenter.Android.Ingestion.Models.ILogInvoker, 006_Android")] get;
			// Metadata.xml XPath method reference: path="/api/package[@name='com.microsoft.appcenter.ingestion.models']/interface[@name='Log']/method[@name='setTimestamp']"
			[Register ("setTimestamp", "(Ljava/util/Date;)V", "GetSetTimestamp_Ljava_util_Date_Handler:Microsoft.AppCenter.Android.Ingestion.Models.ILogInvoker, 006_Android")] set;
		}

		/// <summary>
		/// Read-only. getTransmissionTargetTokens returns a java.util.Set, which appears here as
		/// ICollection&lt;string&gt;. Tokens are added through AddTransmissionTarget, because no
		/// setter is bound.
		/// </summary>
		global::System.Collections.Generic.ICollection<string>? TransmissionTargetTokens {
			// Metadata.xml XPath method reference: path="/api/package[@name='com.microsoft.appcenter.ingestion.models']/interface[@name='Log']/method[@name='getTransmissionTargetTokens']"
			[Register ("getTransmissionTargetTokens", "()Ljava/util/Set;", "GetGetTransmissionTargetTokensHandler:Microsoft.AppCenter.Android.Ingestion.Models.ILogInvoker, 006_Android")] get;
		}

		/// <summary>
		/// Getter only: the interface declares no setType, so a log's type cannot be changed
		/// through it.
		/// </summary>
		string? Type {
			// Metadata.xml XPath method reference: path="/api/package[@name='com.microsoft.appcenter.ingestion.models']/interface[@name='Log']/method[@name='getType']"
			[Register ("getType", "()Ljava/lang/String;", "GetGetTypeHandler:Microsoft.AppCenter.Android.Ingestion.Models.ILogInvoker, 006_Android")] get;
		}

		/// <summary>
		/// Unlike Type, UserId has both accessors, and the value may be null either way.
		/// </summary>
		string? UserId {
			// Metadata.xml XPath method reference: path="/api/package[@name='com.microsoft.appcenter.ingestion.models']/interface[@name='Log']/method[@name='getUserId']"
			[Register ("getUserId", "()Ljava/lang/String;", "GetGetUserIdHandler:Microsoft.AppCenter.Android.Ingestion.Models.ILogInvoker, 006_Android")] get;
			// Metadata.xml XPath method reference: path="/api/package[@name='com.microsoft.appcenter.ingestion.models']/interface[@name='Log']/method[@name='setUserId']"
			[Register ("setUserId", "(Ljava/lang/String;)V", "GetSetUserId_Ljava_lang_String_Handler:Microsoft.AppCenter.Android.Ingestion.Models.ILogInvoker, 006_Android")] set;
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.microsoft.appcenter.ingestion.models']/interface[@name='Log']/method[@name='addTransmissionTarget']"
		[Register ("addTransmissionTarget", "(Ljava/lang/String;)V", "GetAddTransmissionTarget_Ljava_lang_String_Handler:Microsoft.AppCenter.Android.Ingestion.Models.ILogInvoker, 006_Android")]
		void AddTransmissionTarget (string token);

	}
}

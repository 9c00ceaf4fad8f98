<%@ Page Language="C#" %>
<% Log.Txt.add(Request["msg"]); %>

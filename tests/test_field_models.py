"""Field models of a content table."""
from conftest import SITE, db, submit


def test_field_models_list_add_update_view(admin):
    db("delete from g_model where m_table='g_fm'")
    db("insert into g_model(m_table,m_name,m_itemName) values " + ",".join("('g_fm','f','c%dq')" % i for i in range(11)))
    page = "/aspnet_client/system_web/g_model.aspx?t=g_fm"
    r = admin.get(SITE + page).text
    assert "c9q" in r and "c10q" not in r and "n_title" not in r and "c10q" in admin.get(SITE + page + "&page=2").text
    submit(admin, "/aspnet_client/system_web/g_model_add.aspx?t=g_fm", m_name="新字段", m_itemName="c_new")
    mid = db("select m_id from g_model where m_table='g_fm' and m_itemName='c_new'")[0][0]
    submit(admin, "/model/g_model_upd.aspx?id=%d&t=g_fm" % mid, m_name="改名")
    assert db("select m_table, m_name from g_model where m_id=?", (mid,)) == [("g_fm", "改名")]
    assert "改名" in admin.get(SITE + "/model/g_model_view.aspx?id=%d" % mid).text
